/*
 * Exception type carrying a MultiCam error message, caught around MC calls in EuresysCamera.
 */
using System;

namespace Euresys
{
    class MultiCamException : Exception
    {
        public MultiCamException(string error) : base(error)
        {
            
        }
    }
}
