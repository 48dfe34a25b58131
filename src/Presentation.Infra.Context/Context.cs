/*
 * Process-wide timeout of 100 seconds unless changed; because it is static, a change applies to
 * every reader.
 */
using System;

namespace Presentation.Infra.Context
{
    public static class Context
    {
        public static TimeSpan TimeOut { get; set; } = TimeSpan.FromSeconds(100);
    }
}
