using System;

namespace LabelDesigner
{
    /// <summary>
    /// Uses "ISS" as the API name rather than "HTTP". StatusCode stays null because the base
    /// two-argument constructor never sets it.
    /// </summary>
    internal class RequestTimeoutException : ApiException
    {
        public RequestTimeoutException(string message) : base("ISS", message)
        {
        }
    }

    internal class ApiException : Exception
    {
        private string apiName;
        /// <summary>
        /// Nullable: it is null unless the three-argument constructor ran, so check HasValue before
        /// reading it.
        /// </summary>
        private int? statusCode;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiException"/> class.
        /// </summary>
        /// <param name="apiName">The API name.</param>
        /// <param name="message">Text of response.</param>
        public ApiException(string apiName, string message) : base(message)
        {
            this.ApiName = apiName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiException"/> class.
        /// </summary>
        /// <param name="apiName">The API name.</param>
        /// <param name="message">Text of response.</param>
        /// <param name="statusCode">The status code.</param>
        public ApiException(string apiName, string message, int statusCode) : this(apiName, message)
        {
            // The chained constructor runs first, so ApiName is set before StatusCode.
            this.StatusCode = statusCode;
        }

        /// <summary>
        /// Gets the API name.
        /// </summary>
        /// <value>The API name.</value>
        public string ApiName { get => this.apiName; private set => this.apiName = value; }

        /// <summary>
        /// Gets or sets the status code.
        /// </summary>
        /// <value>The status code.</value>
        public int? StatusCode { get => this.statusCode; protected set => this.statusCode = value; }
    }
}
