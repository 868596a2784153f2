namespace Com.Renvonex.Designer.Util
{
    internal static class Literals
    {
        /// <summary>
        /// Separator of the values joined into a hash string.
        /// </summary>
        public const string HASHCODE_JOIN = ";";
    }
}
