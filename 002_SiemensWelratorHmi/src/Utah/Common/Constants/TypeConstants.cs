/*
 * Holds one shared string constant naming a type, so callers avoid repeating the literal.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Constants
{
    public class TypeConstants
    {
        public const string GeneralBlockSourceData = @"Step7.GeneralBlockSourceData";
    }
}
