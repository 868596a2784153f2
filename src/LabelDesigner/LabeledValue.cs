/*
 * An ApiRequestException subtype that adds no members of its own.
 */
namespace LabelDesigner
{
    class LabeledValue : ApiRequestException
    {
        /// <summary>
        /// Both arguments go unchanged to the base constructor.
        /// </summary>
        public LabeledValue(string message, int statusCode)
            : base(message, statusCode)
        {
        }
    }
}
