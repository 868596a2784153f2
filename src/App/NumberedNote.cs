/*
 * Declares a CodedException subtype whose constructor passes an integer code and message straight
 * to the base constructor.
 */
namespace App
{
    class NumberedNote : CodedException
    {
        public NumberedNote(int code, string message)
        : base(code, message)
{
}
    } 
}
