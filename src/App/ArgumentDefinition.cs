namespace App
{
    using System;
    /// <summary>
    /// Holds the argument name and whether the argument is required
    /// </summary>
    class ArgumentDefinition : IComparable
    {
        private string argumentName;
        private bool argumentRequired;
        public ArgumentDefinition()
        {
        }
        /// <summary>
        /// Name of argument to drive report
        /// </summary>
        public string ArgumentName
        {
            get { return argumentName; }
            set { argumentName = value; }
        }
        /// <summary>
        /// If TRUE report will not print unless argument has a value
        /// </summary>
        public bool ArgumentRequired
        {
            get { return argumentRequired; }
            set { argumentRequired = value; }
        }
        /// <summary>
        /// Standard string for sorting
        /// </summary>
        /// <param name="obj">The argument to compare</param>
        /// <returns>integer value where -1 indicates lower sort position than the value being compared</returns>
        public int CompareTo(Object obj)
        {
            var arg = obj as ArgumentDefinition;
            if (arg != null)
                return ArgumentName.CompareTo(arg.ArgumentName);
            // Null, and any non-ArgumentDefinition, sorts before this one.
            return 1;
        }
    }
}
