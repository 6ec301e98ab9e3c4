/*
 * Exception with a single fixed message saying validation needs performing.
 */
using System;

namespace Pamela.Logic.Exceptions
{
    public class ValidationNotExecutedException : Exception
    {
        public ValidationNotExecutedException() : base("Validation needs to be performed")
        {

        }
    }
}
