using System;
using System.Collections.Generic;

namespace AbCommons.Helper
{
    public static class AggregateExceptionHelper
    {
        /// <summary>
        /// The exceptions inside the aggregate, with nested aggregates flattened.
        /// </summary>
        public static IEnumerable<Exception> GetInnerExceptions(AggregateException exception)
        {
            return exception.Flatten().InnerExceptions;
        }
    }
}
