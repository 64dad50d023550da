namespace NetDevMonitor
{
    /// <summary>
    /// A combo box entry that carries a value and shows its own text.
    /// </summary>
    internal class ComboItem<T>
    {
        private readonly T _item;
        private readonly string _text;

        public ComboItem(T item, string text)
        {
            _item = item;
            _text = text ?? string.Empty;
        }

        public T Item
        {
            get { return _item; }
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
