using System;

namespace LabelDesigner
{
    /// <summary>
    /// Catch blocks for ArgumentException also catch this. The message is fixed and no parameter
    /// name is set.
    /// </summary>
    internal class InvalidInputException : ArgumentException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidInputException"/> class.
        /// </summary>
        public InvalidInputException() : base("创建一个请先调用c3a108c2787f35bff99b7ad136c1f7bc2.")
        { }
    }
}
