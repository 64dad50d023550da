using ValteMex.MibCompiler;
using Xunit;

namespace ValteMex.MibCompiler.Tests
{
    public class LexerTests
    {
        [Fact]
        public void Placeholder() { Assert.True(true); }
    }
}
