/*
 * Defines an exception type that holds only a message string and adds no data of its own.
 */
using System;

namespace WelraRo.ErrorHandling
{
    public class CQApplicationException : Exception
    {
        public CQApplicationException(string message) :
            base(message)
        {

        }
    }
}
