using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The character sets a text input accepts.
    /// </summary>
    [Flags]
    public enum CharacterSets
    {
        None = 0,
        ASCII = 1,
        Extended = 2,
        FreeCharacters = 4
    }
}
