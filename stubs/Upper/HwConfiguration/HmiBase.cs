// Stand-in for the hardware configuration's HMI services and model (Siemens.Welrator.HwConfiguration.*):
// the character restriction service (a DLC: checks a text against the restrictions it is given), the
// contract of the delta online load service (no stand-in: only a device proxy service reaches it) and the full
// name and type id of the HMI application host type.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.CharacterRestriction
{
    /// <summary>The user's restrictions of a text property: its greatest length and whether it may hold several lines.</summary>
    [System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Class)]
    public class UserRestrictionsAttribute : Siemens.Welrator.Hmi.Utah.Globalization.FormattedText.HmiTextCharacterRestrictionAttribute
    {
        public int MaxTextLength { get; set; }

        public bool IsMultiline { get; set; }
    }

    /// <summary>The character restrictions of a property of a device proxy (name, text fields).</summary>
    [System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Class)]
    public class CharacterRestrictionAttribute : UserRestrictionsAttribute
    {
    }

    /// <summary>How the character restrictions compare letters.</summary>
    [Flags]
    public enum CharacterRestrictionFlags
    {
        None = 0,
        CaseSensitiveRegExp = 1,
        CaseSensitiveAllowedDeadChars = 2,
        CaseSensitiveDeadWords = 4
    }

    /// <summary>The restrictions a text is checked against.</summary>
    public class CharacterRestrictionsObject
    {
        public int MinTextLength { get; set; }
        public int MaxTextLength { get; set; }
        public char[] DeadCharacters { get; set; }
        public string[] DeadWords { get; set; }
        public string RegularExpression { get; set; }
        public CharacterRestrictionFlags CRFlags { get; set; }
        /// <summary>The allowed character sets, as the HMI part names them (kept, not evaluated here).</summary>
        public object AllowedCharacterSets { get; set; }
        /// <summary>The predefined regular expression format, as the HMI part names it (kept, not evaluated here).</summary>
        public object RegularExpressionFormat { get; set; }
        public string TargetOS { get; set; }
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

    /// <summary>
    /// The DLC "Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.CharacterRestriction.CharacterRestrictionService":
    /// checks length, dead characters and words, and the regular expression.
    /// </summary>
    public class CharacterRestrictionService : Siemens.Stubs.Upper.StandInDlc, ICharacterRestrictionService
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
            else if (restrictions.DeadCharacters != null && restrictions.DeadCharacters.Length > 0 && ((restrictions.CRFlags & CharacterRestrictionFlags.CaseSensitiveAllowedDeadChars) != 0 ? text.IndexOfAny(restrictions.DeadCharacters) >= 0 : text.ToUpperInvariant().IndexOfAny(new string(restrictions.DeadCharacters).ToUpperInvariant().ToCharArray()) >= 0)) { problem = "The text contains characters that are not allowed: " + new string(restrictions.DeadCharacters); }
            else if (restrictions.DeadWords != null && restrictions.DeadWords.Any(w => string.Equals(w, text, (restrictions.CRFlags & CharacterRestrictionFlags.CaseSensitiveDeadWords) != 0 ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase))) { problem = "The text is a reserved word."; }
            else if (!string.IsNullOrEmpty(restrictions.RegularExpression) && !Regex.IsMatch(text, restrictions.RegularExpression, (restrictions.CRFlags & CharacterRestrictionFlags.CaseSensitiveRegExp) != 0 ? RegexOptions.None : RegexOptions.IgnoreCase)) { problem = "The text does not have the required form."; }
            if (problem != null && parameters.GiveReason) { reason = Reason(problem); }
            return problem == null;
        }

        /// <summary>
        /// The HMI part reads the reason as its own multi-language string (HmiMultiLanguageString of the assembly
        /// Siemens.Welrator.Hmi.Common, which references this one), so the reason is made as one.
        /// </summary>
        private static MultiLanguageString Reason(string text)
        {
            Type hmiText = Type.GetType("Siemens.Welrator.Hmi.Utah.Common.Base.HmiMultiLanguageString, Siemens.Welrator.Hmi.Common", true);
            return (MultiLanguageString)Activator.CreateInstance(hmiText, text);
        }
    }
}

namespace Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.DeltaOnlineLoad
{
    public enum DeltaOnlineStatus { Normal, Loading }

    public enum DeltaOnlineLoadOnEventType { NoEvent, OnAddObject, OnDeleteObject }

    public enum DeltaOnlineLoadUserResponse { NotAnswered, Ok, Cancel }

    /// <summary>What a change would load online: the device target, the kind of change and the object.</summary>
    public class DeltaOnlineLoadParameters
    {
        public DeltaOnlineLoadParameters(ICoreObject target, DeltaOnlineLoadOnEventType eventType, object objectToCheck, string referenceText, object changedObject)
        {
            Target = target;
            EventType = eventType;
            ObjectToCheck = objectToCheck;
            ReferenceText = referenceText;
            ChangedObject = changedObject;
        }

        public ICoreObject Target { get; private set; }
        public DeltaOnlineLoadOnEventType EventType { get; private set; }
        public object ObjectToCheck { get; private set; }
        public string ReferenceText { get; private set; }
        public object ChangedObject { get; private set; }
    }

    /// <summary>
    /// Loads changes of an HMI device online and asks the user before a change that needs it. Nothing implements it
    /// here: the HMI objects ask it only for a change that the device proxy service (not in this program) calls relevant.
    /// </summary>
    public interface IDeltaOnlineLoadService
    {
        void ServiceState(ICoreObject target, DeltaOnlineStatus status);
        DeltaOnlineLoadUserResponse GetUserConsent(DeltaOnlineLoadParameters parameters, ref MultiLanguageString modalText);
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
