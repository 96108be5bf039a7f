/*
 * Build identification kept as string constants: three version parts, a hash value, issue flags
 * and a build timestamp.
 */
namespace KonfigWerkzeug
{
    using System;
    using System.Runtime.CompilerServices;
    internal class Version
    {
        /// <summary>
        /// As const fields, these values are fixed at compile time in code that references them.
        /// </summary>
        public const string VERSION_MAJOR = "2";
        public const string VERSION_MINOR = "2";
        public const string VERSION_MICRO = "0";
        public const string VERSION_HASH = "dbea292";
        public const string ISSUE_FLAGS = "";
        public const string VERSION_TIME = "2018-08-08 16:07:51";
    }
}
