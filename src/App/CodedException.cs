using System;

namespace App
{
    /// <summary>
    /// An error the MOCA server reported, with its status code.
    /// </summary>
    class CodedException : Exception
    {
        public CodedException(int code, string message)
            : base(message)
        {
            Code = code;
        }

        public int Code { get; }
    }
}
