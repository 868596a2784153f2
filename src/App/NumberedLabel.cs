/*
 * Declares a CodedException subtype whose constructor passes an integer code and message straight
 * to the base constructor.
 */
namespace App
{
    class NumberedLabel : CodedException
    {
        public NumberedLabel(int code, string message)
        : base(code, message)
{
}
    } 
}
