/*
 * Holds one constant string with the program's version text.
 */
using System;

namespace CommonTestsAndGamesWIN03
{
    public class ConstantsLocal
    {
        public const string Version = "Verze: 1.00.002 (05.09.2014)";
    }
}
