// Stand-in for the hardware configuration's HMI services and model (Siemens.Welrator.HwConfiguration.*):
// the character restriction service (checks a text against the restrictions it is given), the delta
// online load service and the HMI application host type.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.CharacterRestriction
{
    /// <summary>The restrictions a text is checked against.</summary>
    public class CharacterRestrictionsObject
    {
        public int MinTextLength { get; set; }
        public int MaxTextLength { get; set; }
        public string DeadCharacters { get; set; }
        public string[] DeadWords { get; set; }
        public string RegularExpression { get; set; }
    }

    public class CharacterRestrictionParameters
    {
        public ICoreObject CoreObject { get; set; }
        public string PropertyName { get; set; }
        public string ValueToValidate { get; set; }
        public bool GiveReason { get; set; }
        public CharacterRestrictionsObject CharacterRestrictionObject { get; set; }
    }

    public interface ICharacterRestrictionService
    {
        bool CheckCharacterRestrictions(CharacterRestrictionParameters parameters, out MultiLanguageString reason);
    }

    /// <summary>Checks length, dead characters and words, and the regular expression.</summary>
    public class CharacterRestrictionService : ICharacterRestrictionService
    {
        public bool CheckCharacterRestrictions(CharacterRestrictionParameters parameters, out MultiLanguageString reason)
        {
            if (parameters == null) { throw new ArgumentNullException("parameters"); }
            reason = null;
            string text = parameters.ValueToValidate ?? string.Empty;
            CharacterRestrictionsObject restrictions = parameters.CharacterRestrictionObject;
            if (restrictions == null) { return true; }
            string problem = null;
            if (restrictions.MinTextLength > 0 && text.Length < restrictions.MinTextLength) { problem = "The text is shorter than " + restrictions.MinTextLength + " characters."; }
            else if (restrictions.MaxTextLength > 0 && text.Length > restrictions.MaxTextLength) { problem = "The text is longer than " + restrictions.MaxTextLength + " characters."; }
            else if (!string.IsNullOrEmpty(restrictions.DeadCharacters) && text.IndexOfAny(restrictions.DeadCharacters.ToCharArray()) >= 0) { problem = "The text contains characters that are not allowed: " + restrictions.DeadCharacters; }
            else if (restrictions.DeadWords != null && restrictions.DeadWords.Any(w => string.Equals(w, text, StringComparison.OrdinalIgnoreCase))) { problem = "The text is a reserved word."; }
            else if (!string.IsNullOrEmpty(restrictions.RegularExpression) && !Regex.IsMatch(text, restrictions.RegularExpression)) { problem = "The text does not have the required form."; }
            if (problem != null && parameters.GiveReason) { reason = new MultiLanguageString(problem); }
            return problem == null;
        }
    }
}

namespace Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.DeltaOnlineLoad
{
    /// <summary>Loads changes of an HMI device online (the stand-in has no devices to load to).</summary>
    public interface IDeltaOnlineLoadService
    {
    }
}

namespace Siemens.Welrator.HwConfiguration.Hmi.Model
{
    /// <summary>The host type of an HMI application (the target of an HMI device).</summary>
    public static class HmiApplicationData
    {
        public const string FullName = "Siemens.Welrator.HwConfiguration.Hmi.Model.HmiApplicationData";

        /// <summary>The id the meta system gives the type (ids follow from type names).</summary>
        public static readonly int TypeId = MetaSystem.TypeIdOf(FullName);
    }
}
