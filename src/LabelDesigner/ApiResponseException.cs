namespace LabelDesigner
{
    /// <summary>
    /// Shares the "HTTP" API name with ApiRequestException, so only the type tells them apart.
    /// StatusCode is always null.
    /// </summary>
    internal class ApiResponseException : ApiException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApiResponseException"/> class.
        /// </summary>
        /// <param name="message">Text of response.</param>
        public ApiResponseException(string message) : base("HTTP", message)
        {
        }
    }
}
