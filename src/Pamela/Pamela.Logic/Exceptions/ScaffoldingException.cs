/*
 * Message-only exception that the scaffolding code throws for bad setup and failed builds.
 */
using System;

namespace Pamela.Logic.Exceptions
{
    public class ScaffoldingException : Exception
    {
        public ScaffoldingException(string message) : base(message)
        {

        }
    }
}
