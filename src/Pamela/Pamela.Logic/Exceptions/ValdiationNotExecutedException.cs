using System;

namespace Pamela.Logic.Exceptions
{
    public class ValdiationNotExecutedException : Exception
    {
        public ValdiationNotExecutedException() : base("Validation needs to be performed")
        {

        }
    }
}
