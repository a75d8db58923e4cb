/*
 * Holds two fixed module Guids and a set of nine characters: backslash, pipe, slash, colon,
 * asterisk, question mark, double quote, and the two angle brackets.
 */
using System;
using System.CodeDom.Compiler;
using System.Resources;
using System.Runtime.InteropServices;

namespace ModuleIdentifiers
{
    static class ModuleConstants
    {

        public static readonly Guid ModuleIdShell = new Guid("011FC400-086D-48E2-A9C1-C015EA7FD660");
        public static readonly Guid SecondModuleId = new Guid("87a1d022-9a78-4341-a418-5832cafb12ad");
        public static readonly char[] InvalidFileNameChars = { '\\', '|', '/', ':', '*', '?', '"', '<', '>' };
    }
}
