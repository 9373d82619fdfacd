namespace QuaveRex.Services.TelreRex.Documents
{
    internal class Sorter
    {
        public string Field { get; set; }
        /// <summary>
        /// Both are plain strings; nothing here restricts which sort values are sent.
        /// </summary>
        public string Sort { get; set; }
    }
}
