namespace LabelDesigner
{
    internal class ApiRequestException : ApiException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApiRequestException"/> class.
        /// </summary>
        /// <param name="message">Text of response.</param>
        public ApiRequestException(string message) : base("HTTP", message)
        {
        }

        /// <summary>
        /// Chains to the one-argument constructor so ApiName is "HTTP", then fills StatusCode
        /// through the protected setter.
        /// </summary>
        public ApiRequestException(string message, int statusCode) : this(message)
        {
            this.StatusCode = statusCode;
        }
    }
}
