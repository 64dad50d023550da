using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("NetDevMonitor.Tests")]
