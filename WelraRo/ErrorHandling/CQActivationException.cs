/*
 * Defines an exception type that holds only a message string and adds no data of its own.
 */
using System;

namespace WelraRo.ErrorHandling
{
    public class CQActivationException : Exception
    {
        public CQActivationException(string message) :
            base(message)
        {

        }
    }
}
