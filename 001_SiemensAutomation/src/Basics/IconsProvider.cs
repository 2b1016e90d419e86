/*
 * Produces display-scaled copies of the icons held in Icons. Each source icon is wrapped in an
 * ImageResource, which is asked for an Icon at a device size obtained from DpiAwarenessHelper.
 * Most callers read one of the static properties, and each of those rescales its source on every
 * read and stores nothing. The string-keyed GetScaledIconForHDPI overload instead keeps its
 * results in a static dictionary keyed by property name, so eighteen names are scaled once and
 * then served from it. The two fixed device sizes are computed once when the class initializes;
 * the overload taking a Size converts its size on each call.
 */
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.UI.Dpi;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Retrieve Icons
    /// </summary>
    [PublicUse]
    public static class IconsProvider
    {
        /// <summary>
        /// Map containig most frequently listed icons
        /// </summary>
        private static IDictionary<string, Icon> m_FrequentlyUsedIcons = new Dictionary<string, Icon>();

        /// <summary>
        /// Gets the scaled icon for HDPI.
        /// </summary>
        /// <param name="icon">The <see cref="Icon">Icon</see>.</param>
        /// <returns>The <see cref="Icon">Icon</see> with an HDPI scale.</returns>
        public static Icon GetScaledIconForHDPI(Icon icon)
        {
            // A null icon is rejected here, before it is handed to ImageResource, so the caller
            // gets ArgumentNullException for parameter icon. The private GetScaled16by16Icon this
            // overload delegates to has no check of its own. The static properties call that
            // helper directly with members of Icons and never pass through this guard.
            if (icon == null)
            {
                throw new ArgumentNullException("icon");
            }

            // Uses the same 16-by-16 path as the properties, so the pixel size of the icon passed
            // in does not choose the result size. A 32-by-32 source and a 16-by-16 source are both
            // requested at logicalToDevice16X16Size, the value fixed when the class was first
            // initialized.
            return GetScaled16by16Icon(icon);
        }

        /// <summary>
        /// Gets the scaled icon for HDPI.
        /// </summary>
        /// <param name="icon">The <see cref="Icon">Icon</see>.</param>
        /// <param name="size">The required (and logical) size of <paramref name="icon"/>.</param>
        /// <returns>The <see cref="Icon">Icon</see> with an HDPI scale.</returns>
        internal static Icon GetScaledIconForHDPI(Icon icon, Size size)
        {
            // This overload is internal, so only code in the same assembly can call it. Its null
            // check matches the public overload, and the exception is thrown before
            // DpiAwarenessHelper is consulted.
            if (icon == null)
            {
                throw new ArgumentNullException("icon");
            }

            // Unlike the one-argument overload, the logical size comes from the caller and is
            // converted on every call, so it reflects what DpiAwarenessHelper reports at that
            // moment rather than the value captured at type initialization. The argument must be a
            // logical size: a size that was already converted would be converted again. Nothing is
            // cached, so each call creates a new ImageResource.
            return new ImageResource(icon).Icon(DpiAwarenessHelper.LogicalToDeviceSize(size));
        }

        /// <summary>
        /// Gets the scaled icon for HDPI, avoiding duplications of search
        /// </summary>
        /// <param name="resourceId">The <see cref="Icon">Icon</see> Identificator.</param>
        /// <returns>The <see cref="Icon">Icon</see> with an HDPI scale.</returns> 
        internal static Icon GetScaledIconForHDPI(string resourceId)
        {
            // Checks the shared dictionary first. A hit returns the Icon object stored on the
            // first request for that name, without a new ImageResource and without rescaling. A
            // null resourceId makes TryGetValue throw ArgumentNullException, because Dictionary
            // rejects null keys. Keys use the default ordinal, case-sensitive string comparison,
            // so a name that differs only in letter case misses here and then falls through to
            // default.
            if (m_FrequentlyUsedIcons.TryGetValue(resourceId, out Icon icon))
            {
                // The object returned here is shared by every caller that asks for the same name,
                // and the dictionary keeps handing out this same object. A caller that disposes it
                // or changes it therefore affects all later callers.
                return icon;
            }

            // On a miss the name is matched against a fixed set of eighteen cases. Each case
            // scales its source from Icons with the 16-by-16 helper, adds the result under
            // resourceId and returns it, so the next request for that name is answered by the
            // lookup above.
            switch (resourceId)
            {
                // nameof turns each property into its own name as a string, so the key a caller
                // must pass is exactly a property name such as "ICO_PE_WmCloseDark". If a property
                // is renamed, its case label follows at compile time, but callers still passing
                // the old string literal will reach default and get null.
                case nameof(ICO_PE_WmCloseDark):
                    // The case reads Icons directly rather than the property of the same name.
                    // Both routes run GetScaled16by16Icon on the same source, so the cached icon
                    // has the same size the property would produce while the stored device size
                    // stays unchanged.
                    Icon WmCloseDark = GetScaled16by16Icon(Icons.ICO_PE_WmCloseDark);
                    // Add is used rather than the indexer, and Add throws ArgumentException if the
                    // key is already present. In a single caller's flow that cannot happen here,
                    // because TryGetValue has just reported that this key is absent.
                    m_FrequentlyUsedIcons.Add(resourceId, WmCloseDark);
                    // Trace: the first call with "ICO_PE_WmCloseDark" misses, scales, stores and
                    // returns icon A. A second call is answered by TryGetValue with the same A and
                    // never enters the switch.
                    return WmCloseDark;

                case nameof(ICO_PE_WmMinimizeDark):
                    // Every case declares its own local variable. In C# all switch sections share
                    // the switch block's declaration space, so these locals need distinct names,
                    // and each one is named after its case.
                    Icon WmMinimizeDark = GetScaled16by16Icon(Icons.ICO_PE_WmMinimizeDark);
                    m_FrequentlyUsedIcons.Add(resourceId, WmMinimizeDark);
                    return WmMinimizeDark;

                // The right and left Arrow11 cases cover only the Dark forms. The plain
                // ICO_PE_Arrow11right and ICO_PE_Arrow11left properties have no case, so passing
                // their names to this overload returns null.
                case nameof(ICO_PE_Arrow11rightDark):
                    Icon Arrow11rightDark = GetScaled16by16Icon(Icons.ICO_PE_Arrow11rightDark);
                    m_FrequentlyUsedIcons.Add(resourceId, Arrow11rightDark);
                    return Arrow11rightDark;

                case nameof(ICO_PE_Arrow11leftDark):
                    Icon Arrow11leftDark = GetScaled16by16Icon(Icons.ICO_PE_Arrow11leftDark);
                    m_FrequentlyUsedIcons.Add(resourceId, Arrow11leftDark);
                    return Arrow11leftDark;

                // Float, maximize, dock and optimize follow the same rule: only the Dark names are
                // cached here. Names such as "ICO_PE_WmFloat" or "ICO_PE_WmMaximize" reach
                // default, even though their properties exist.
                case nameof(ICO_PE_WmFloatDark):
                    Icon WmFloatDark = GetScaled16by16Icon(Icons.ICO_PE_WmFloatDark);
                    m_FrequentlyUsedIcons.Add(resourceId, WmFloatDark);
                    return WmFloatDark;

                case nameof(ICO_PE_WmMaximizeDark):
                    Icon WmMaximizeDark = GetScaled16by16Icon(Icons.ICO_PE_WmMaximizeDark);
                    m_FrequentlyUsedIcons.Add(resourceId, WmMaximizeDark);
                    return WmMaximizeDark;

                // The key contains an underscore, "ICO_PE_WmDock_Dark", unlike the other Dark
                // names. A caller passing "ICO_PE_WmDockDark" misses both the dictionary and every
                // case and receives null.
                case nameof(ICO_PE_WmDock_Dark):
                    Icon WmDock_Dark = GetScaled16by16Icon(Icons.ICO_PE_WmDock_Dark);
                    m_FrequentlyUsedIcons.Add(resourceId, WmDock_Dark);
                    return WmDock_Dark;

                case nameof(ICO_PE_WmOptimizeDark):
                    Icon WmOptimizeDark = GetScaled16by16Icon(Icons.ICO_PE_WmOptimizeDark);
                    m_FrequentlyUsedIcons.Add(resourceId, WmOptimizeDark);
                    return WmOptimizeDark;

                // This case matches the Arrow11 down icon only. The similarly named
                // ICO_PE_ArrowDownDark property has no case, so "ICO_PE_ArrowDownDark" returns
                // null from this overload.
                case nameof(ICO_PE_Arrow11downDark):
                    Icon Arrow11downDark = GetScaled16by16Icon(Icons.ICO_PE_Arrow11downDark);
                    m_FrequentlyUsedIcons.Add(resourceId, Arrow11downDark);
                    return Arrow11downDark;

                // The up arrow exists only in its Dark form among the Arrow11 members. The plain
                // down, left and right Arrow11 properties all exist but have no case here.
                case nameof(ICO_PE_Arrow11upDark):
                    Icon Arrow11upDark = GetScaled16by16Icon(Icons.ICO_PE_Arrow11upDark);
                    m_FrequentlyUsedIcons.Add(resourceId, Arrow11upDark);
                    return Arrow11upDark;

                // Pinned and unpinned are both cached. A caller that toggles between them gets the
                // two stored objects alternately once each has been requested, with no further
                // scaling.
                case nameof(ICO_PE_WmPinned):
                    Icon WmPinned = GetScaled16by16Icon(Icons.ICO_PE_WmPinned);
                    m_FrequentlyUsedIcons.Add(resourceId, WmPinned);
                    return WmPinned;

                case nameof(ICO_PE_WmUnpinned):
                    Icon WmUnpinned = GetScaled16by16Icon(Icons.ICO_PE_WmUnpinned);
                    m_FrequentlyUsedIcons.Add(resourceId, WmUnpinned);
                    return WmUnpinned;

                // Six of the eight directional Autoslide names have cases. ICO_PE_Autoslide_up_on,
                // ICO_PE_Autoslide_up_off and the undirected ICO_PE_Autoslide_on and
                // ICO_PE_Autoslide_off have none, so their names return null here while their
                // properties still work.
                case nameof(ICO_PE_Autoslide_down_on):
                    Icon Autoslide_down_on = GetScaled16by16Icon(Icons.ICO_PE_Autoslide_down_on);
                    m_FrequentlyUsedIcons.Add(resourceId, Autoslide_down_on);
                    return Autoslide_down_on;

                case nameof(ICO_PE_Autoslide_down_off):
                    Icon Autoslide_down_off = GetScaled16by16Icon(Icons.ICO_PE_Autoslide_down_off);
                    m_FrequentlyUsedIcons.Add(resourceId, Autoslide_down_off);
                    return Autoslide_down_off;

                // The order of the cases has no effect on the result. A string switch matches the
                // exact value of resourceId, so left_on may sit before right_on and left_off after
                // right_off.
                case nameof(ICO_PE_Autoslide_left_on):
                    Icon Autoslide_left_on = GetScaled16by16Icon(Icons.ICO_PE_Autoslide_left_on);
                    m_FrequentlyUsedIcons.Add(resourceId, Autoslide_left_on);
                    return Autoslide_left_on;

                case nameof(ICO_PE_Autoslide_right_on):
                    Icon Autoslide_right_on = GetScaled16by16Icon(Icons.ICO_PE_Autoslide_right_on);
                    m_FrequentlyUsedIcons.Add(resourceId, Autoslide_right_on);
                    return Autoslide_right_on;

                case nameof(ICO_PE_Autoslide_right_off):
                    Icon Autoslide_right_off = GetScaled16by16Icon(Icons.ICO_PE_Autoslide_right_off);
                    m_FrequentlyUsedIcons.Add(resourceId, Autoslide_right_off);
                    return Autoslide_right_off;

                case nameof(ICO_PE_Autoslide_left_off):
                    Icon Autoslide_left_off = GetScaled16by16Icon(Icons.ICO_PE_Autoslide_left_off);
                    m_FrequentlyUsedIcons.Add(resourceId, Autoslide_left_off);
                    return Autoslide_left_off;

                // An unknown name, including an empty string, ends up here. Nothing is added to
                // the dictionary, so each later call with the same name repeats the lookup and the
                // switch and again returns null. Callers must check for null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Static initializers run in textual order the first time the class is used, after the
        /// dictionary is created. This size is computed once and kept for the process, so every
        /// 16-by-16 getter and every cached entry uses the device size DpiAwarenessHelper reported
        /// at that first moment.
        /// </summary>
        private static readonly Size logicalToDevice16X16Size = DpiAwarenessHelper.LogicalToDeviceSize(new Size(16, 16));
        /// <summary>
        /// Only one property uses this size. Its logical height matches the other icons while its
        /// width is 27, so in logical units that icon lines up in height with the 16-by-16 icons
        /// and is wider than them.
        /// </summary>
        private static readonly Size logicalToDevice27X16Size = DpiAwarenessHelper.LogicalToDeviceSize(new Size(27, 16));

        /// <summary>
        /// This is the scaling step shared by the one-argument overload, the string cases and all
        /// but one property. It wraps the source in a new ImageResource and asks for an Icon at the
        /// precomputed device size. It has no null check and keeps nothing, so every call repeats
        /// the work.
        /// </summary>
        private static Icon GetScaled16by16Icon(Icon icon)
        {
            // If the helper had mapped 16 by 16 to 24 by 24 when the class initialized, every icon
            // built here would be requested at 24 by 24 device pixels from then on. At an unscaled
            // setting that maps 16 to 16, the request would be 16 by 16.
            return new ImageResource(icon).Icon(logicalToDevice16X16Size);
        }

        /// <summary>
        /// This matches the 16-by-16 helper except for the precomputed Size it passes. It is called
        /// by a single property.
        /// </summary>
        private static Icon GetScaled27by16Icon(Icon icon)
        {
            return new ImageResource(icon).Icon(logicalToDevice27X16Size);
        }

        /// <summary>
        /// Each property below is a read-only getter that calls GetScaled16by16Icon on the Icons
        /// member of the same name at every read. Reading one twice builds two ImageResource
        /// wrappers and makes two requests, and none of these getters touch m_FrequentlyUsedIcons.
        /// A caller that needs the same icon repeatedly should keep the result itself, or use the
        /// string-keyed overload for the names it caches.
        /// </summary>
        public static Icon ICO_PE_AddElement { get { return GetScaled16by16Icon(Icons.ICO_PE_AddElement); } }
        public static Icon ICO_PE_AlarmsGroups { get { return GetScaled16by16Icon(Icons.ICO_PE_AlarmsGroups); } }
        public static Icon ICO_PE_AlTabControllerAlarms { get { return GetScaled16by16Icon(Icons.ICO_PE_AlTabControllerAlarms); } }
        public static Icon ICO_PE_AlTabSimotionAlarms { get { return GetScaled16by16Icon(Icons.ICO_PE_AlTabSimotionAlarms); } }
        public static Icon ICO_PE_AlTabSystemDiagnosticAlarms { get { return GetScaled16by16Icon(Icons.ICO_PE_AlTabSystemDiagnosticAlarms); } }
        public static Icon ICO_PE_AlTabUserDiagnosticAlarms { get { return GetScaled16by16Icon(Icons.ICO_PE_AlTabUserDiagnosticAlarms); } }
        public static Icon ICO_PE_AlTbDecimalHexadecimal { get { return GetScaled16by16Icon(Icons.ICO_PE_AlTbDecimalHexadecimal); } }
        public static Icon ICO_PE_AlTbLock { get { return GetScaled16by16Icon(Icons.ICO_PE_AlTbLock); } }
        public static Icon ICO_PE_AlTbLockUn { get { return GetScaled16by16Icon(Icons.ICO_PE_AlTbLockUn); } }
        public static Icon ICO_PE_AlTbOrphan { get { return GetScaled16by16Icon(Icons.ICO_PE_AlTbOrphan); } }
        public static Icon ICO_PE_AlTbResetSettings { get { return GetScaled16by16Icon(Icons.ICO_PE_AlTbResetSettings); } }
        public static Icon ICO_PE_AlTbSetToTypeValue { get { return GetScaled16by16Icon(Icons.ICO_PE_AlTbSetToTypeValue); } }
        public static Icon ICO_PE_AlTbShowAllDefaultColumn { get { return GetScaled16by16Icon(Icons.ICO_PE_AlTbShowAllDefaultColumn); } }
        public static Icon ICO_PE_AlTbShowHideHierarchy { get { return GetScaled16by16Icon(Icons.ICO_PE_AlTbShowHideHierarchy); } }
        public static Icon ICO_PE_AnalogAlarmLimit { get { return GetScaled16by16Icon(Icons.ICO_PE_AnalogAlarmLimit); } }
        /// <summary>
        /// This plain Arrow11 down icon has no counterpart in the string-keyed cache. Only its Dark
        /// sibling below does, so the two differ in reuse as well as appearance.
        /// </summary>
        public static Icon ICO_PE_Arrow11down { get { return GetScaled16by16Icon(Icons.ICO_PE_Arrow11down); } }
        /// <summary>
        /// This has the same source and size as the cache entry keyed "ICO_PE_Arrow11downDark". The
        /// difference is that this getter rescales on each read, while the string-keyed overload
        /// scales once and returns the stored object afterwards.
        /// </summary>
        public static Icon ICO_PE_Arrow11downDark { get { return GetScaled16by16Icon(Icons.ICO_PE_Arrow11downDark); } }
        /// <summary>
        /// The left and right Arrow11 pairs follow the same pattern: the plain getters are never
        /// cached, and the Dark getters match the cached string entries.
        /// </summary>
        public static Icon ICO_PE_Arrow11left { get { return GetScaled16by16Icon(Icons.ICO_PE_Arrow11left); } }
        public static Icon ICO_PE_Arrow11leftDark { get { return GetScaled16by16Icon(Icons.ICO_PE_Arrow11leftDark); } }
        public static Icon ICO_PE_Arrow11right { get { return GetScaled16by16Icon(Icons.ICO_PE_Arrow11right); } }
        public static Icon ICO_PE_Arrow11rightDark { get { return GetScaled16by16Icon(Icons.ICO_PE_Arrow11rightDark); } }
        /// <summary>
        /// This is the only up arrow of the Arrow11 family exposed here. It is also the only
        /// Arrow11 variant whose name appears without a plain counterpart property.
        /// </summary>
        public static Icon ICO_PE_Arrow11upDark { get { return GetScaled16by16Icon(Icons.ICO_PE_Arrow11upDark); } }
        /// <summary>
        /// The ArrowDownDark, ArrowLeftDark, ArrowRightDark and ArrowUpDark getters read different
        /// Icons members from the Arrow11 Dark ones. None of them appears in the string-keyed
        /// cache.
        /// </summary>
        public static Icon ICO_PE_ArrowDownDark { get { return GetScaled16by16Icon(Icons.ICO_PE_ArrowDownDark); } }
        public static Icon ICO_PE_ArrowLeftDark { get { return GetScaled16by16Icon(Icons.ICO_PE_ArrowLeftDark); } }
        public static Icon ICO_PE_ArrowRightDark { get { return GetScaled16by16Icon(Icons.ICO_PE_ArrowRightDark); } }
        public static Icon ICO_PE_ArrowUpDark { get { return GetScaled16by16Icon(Icons.ICO_PE_ArrowUpDark); } }
        /// <summary>
        /// The down, left and right Autoslide on and off getters below match cached names. Reading
        /// them here still bypasses the cache.
        /// </summary>
        public static Icon ICO_PE_Autoslide_down_off { get { return GetScaled16by16Icon(Icons.ICO_PE_Autoslide_down_off); } }
        public static Icon ICO_PE_Autoslide_down_on { get { return GetScaled16by16Icon(Icons.ICO_PE_Autoslide_down_on); } }
        public static Icon ICO_PE_Autoslide_left_off { get { return GetScaled16by16Icon(Icons.ICO_PE_Autoslide_left_off); } }
        /// <summary>
        /// The undirected Autoslide off and on getters have no case in the string-keyed overload.
        /// They are reachable only through these properties.
        /// </summary>
        public static Icon ICO_PE_Autoslide_off { get { return GetScaled16by16Icon(Icons.ICO_PE_Autoslide_off); } }
        public static Icon ICO_PE_Autoslide_on { get { return GetScaled16by16Icon(Icons.ICO_PE_Autoslide_on); } }
        public static Icon ICO_PE_Autoslide_right_off { get { return GetScaled16by16Icon(Icons.ICO_PE_Autoslide_right_off); } }
        /// <summary>
        /// Declaration order among these getters has no effect. Each is independent, and the
        /// string-keyed cache refers to them by name through nameof, not by position.
        /// </summary>
        public static Icon ICO_PE_Autoslide_left_on { get { return GetScaled16by16Icon(Icons.ICO_PE_Autoslide_left_on); } }
        public static Icon ICO_PE_Autoslide_right_on { get { return GetScaled16by16Icon(Icons.ICO_PE_Autoslide_right_on); } }
        /// <summary>
        /// The up direction is the one Autoslide direction with no cache case.
        /// "ICO_PE_Autoslide_up_off" and "ICO_PE_Autoslide_up_on" both return null from the
        /// string-keyed overload.
        /// </summary>
        public static Icon ICO_PE_Autoslide_up_off { get { return GetScaled16by16Icon(Icons.ICO_PE_Autoslide_up_off); } }
        public static Icon ICO_PE_Autoslide_up_on { get { return GetScaled16by16Icon(Icons.ICO_PE_Autoslide_up_on); } }
        public static Icon ICO_PE_BitPointerAccess { get { return GetScaled16by16Icon(Icons.ICO_PE_BitPointerAccess); } }
        public static Icon ICO_PE_BitTimerAccess { get { return GetScaled16by16Icon(Icons.ICO_PE_BitTimerAccess); } }
        public static Icon ICO_PE_BitWithinByteAccess { get { return GetScaled16by16Icon(Icons.ICO_PE_BitWithinByteAccess); } }
        public static Icon ICO_PE_BlockEdTbNetworksCloseAll { get { return GetScaled16by16Icon(Icons.ICO_PE_BlockEdTbNetworksCloseAll); } }
        public static Icon ICO_PE_BlockEdTbNetworksComments { get { return GetScaled16by16Icon(Icons.ICO_PE_BlockEdTbNetworksComments); } }
        public static Icon ICO_PE_BlockEdTbNetworksOpenAll { get { return GetScaled16by16Icon(Icons.ICO_PE_BlockEdTbNetworksOpenAll); } }
        public static Icon ICO_PE_Bookmark { get { return GetScaled16by16Icon(Icons.ICO_PE_Bookmark); } }
        public static Icon ICO_PE_BracketEnd { get { return GetScaled16by16Icon(Icons.ICO_PE_BracketEnd); } }
        public static Icon ICO_PE_BracketEndNode { get { return GetScaled16by16Icon(Icons.ICO_PE_BracketEndNode); } }
        public static Icon ICO_PE_BracketEndNode_Published { get { return GetScaled16by16Icon(Icons.ICO_PE_BracketEndNode_Published); } }
        public static Icon ICO_PE_BracketLine { get { return GetScaled16by16Icon(Icons.ICO_PE_BracketLine); } }
        public static Icon ICO_PE_BracketNode { get { return GetScaled16by16Icon(Icons.ICO_PE_BracketNode); } }
        public static Icon ICO_PE_ButtonCancel { get { return GetScaled16by16Icon(Icons.ICO_PE_ButtonCancel); } }
        public static Icon ICO_PE_ButtonOK { get { return GetScaled16by16Icon(Icons.ICO_PE_ButtonOK); } }
        public static Icon ICO_PE_ByteWordAccess { get { return GetScaled16by16Icon(Icons.ICO_PE_ByteWordAccess); } }
        public static Icon ICO_PE_CapturedStateExists { get { return GetScaled16by16Icon(Icons.ICO_PE_CapturedStateExists); } }
        /// <summary>
        /// Each checkbox appearance is a separate Icons member rather than one icon altered at run
        /// time. These getters take no state argument, so the caller picks the getter that fits the
        /// state it is drawing.
        /// </summary>
        public static Icon ICO_PE_CheckboxChecked { get { return GetScaled16by16Icon(Icons.ICO_PE_CheckboxChecked); } }
        public static Icon ICO_PE_CheckboxCheckedDisabled { get { return GetScaled16by16Icon(Icons.ICO_PE_CheckboxCheckedDisabled); } }
        public static Icon ICO_PE_CheckboxCheckedDown { get { return GetScaled16by16Icon(Icons.ICO_PE_CheckboxCheckedDown); } }
        /// <summary>
        /// These two getters sit among the checkbox family, but their position has no effect. Like
        /// every other getter, they read their own Icons member at the shared 16-by-16 device size.
        /// </summary>
        public static Icon ICO_PE_BargeSign { get { return GetScaled16by16Icon(Icons.ICO_PE_BargeSign); } }
        public static Icon ICO_PE_BargeSign_Yellow { get { return GetScaled16by16Icon(Icons.ICO_PE_BargeSign_Yellow); } }
        public static Icon ICO_PE_CheckboxCheckedGrey { get { return GetScaled16by16Icon(Icons.ICO_PE_CheckboxCheckedGrey); } }
        public static Icon ICO_PE_CheckboxCheckedHover { get { return GetScaled16by16Icon(Icons.ICO_PE_CheckboxCheckedHover); } }
        public static Icon ICO_PE_CheckboxCheckedReadonly { get { return GetScaled16by16Icon(Icons.ICO_PE_CheckboxCheckedReadonly); } }
        public static Icon ICO_PE_CheckboxIndeterminate { get { return GetScaled16by16Icon(Icons.ICO_PE_CheckboxIndeterminate); } }
        public static Icon ICO_PE_CheckboxMixed { get { return GetScaled16by16Icon(Icons.ICO_PE_CheckboxMixed); } }
        public static Icon ICO_PE_CheckboxMixedHover { get { return GetScaled16by16Icon(Icons.ICO_PE_CheckboxMixedHover); } }
        public static Icon ICO_PE_CheckboxMixedReadonly { get { return GetScaled16by16Icon(Icons.ICO_PE_CheckboxMixedReadonly); } }
        public static Icon ICO_PE_CheckboxMixedDisabled { get { return GetScaled16by16Icon(Icons.ICO_PE_CheckboxMixedDisabled); } }
        public static Icon ICO_PE_CheckboxUnchecked { get { return GetScaled16by16Icon(Icons.ICO_PE_CheckboxUnchecked); } }
        public static Icon ICO_PE_CheckboxUncheckedDisabled { get { return GetScaled16by16Icon(Icons.ICO_PE_CheckboxUncheckedDisabled); } }
        public static Icon ICO_PE_CheckboxUncheckedDown { get { return GetScaled16by16Icon(Icons.ICO_PE_CheckboxUncheckedDown); } }
        public static Icon ICO_PE_CheckboxUncheckedGrey { get { return GetScaled16by16Icon(Icons.ICO_PE_CheckboxUncheckedGrey); } }
        public static Icon ICO_PE_CheckboxUncheckedHover { get { return GetScaled16by16Icon(Icons.ICO_PE_CheckboxUncheckedHover); } }
        public static Icon ICO_PE_CheckboxUncheckedReadonly { get { return GetScaled16by16Icon(Icons.ICO_PE_CheckboxUncheckedReadonly); } }
        public static Icon ICO_PE_Chevron { get { return GetScaled16by16Icon(Icons.ICO_PE_Chevron); } }
        public static Icon ICO_PE_ClearButton { get { return GetScaled16by16Icon(Icons.ICO_PE_ClearButton); } }
        public static Icon ICO_PE_ClockMemory { get { return GetScaled16by16Icon(Icons.ICO_PE_ClockMemory); } }
        public static Icon ICO_PE_CommentAdd { get { return GetScaled16by16Icon(Icons.ICO_PE_CommentAdd); } }
        public static Icon ICO_PE_Compare_Header_Master { get { return GetScaled16by16Icon(Icons.ICO_PE_Compare_Header_Master); } }
        public static Icon ICO_PE_Compare_Header_Online { get { return GetScaled16by16Icon(Icons.ICO_PE_Compare_Header_Online); } }
        public static Icon ICO_PE_Compare_NotExisting { get { return GetScaled16by16Icon(Icons.ICO_PE_Compare_NotExisting); } }
        public static Icon ICO_PE_CompareActionIndeterminate { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareActionIndeterminate); } }
        public static Icon ICO_PE_CompareActionLeftToRight { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareActionLeftToRight); } }
        public static Icon ICO_PE_CompareActionRightToLeft { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareActionRightToLeft); } }
        public static Icon ICO_PE_CompareBlockFilters_offline { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareBlockFilters_offline); } }
        public static Icon ICO_PE_CompareBlockFilters_online { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareBlockFilters_online); } }
        public static Icon ICO_PE_CompareDetails { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareDetails); } }
        public static Icon ICO_PE_CompareDetailsOnOff { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareDetailsOnOff); } }
        public static Icon ICO_PE_CompareEmpty { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareEmpty); } }
        /// <summary>
        /// The four compare-filter getters differ only in which source they read. Both the on and
        /// off appearances come from Icons and are scaled the same way, so switching between them
        /// involves no extra computation.
        /// </summary>
        public static Icon ICO_PE_CompareFilter_Diff_Eq_OffOff { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareFilter_Diff_Eq_OffOff); } }
        public static Icon ICO_PE_CompareFilter_Diff_Eq_OnOff { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareFilter_Diff_Eq_OnOff); } }
        public static Icon ICO_PE_CompareFilter_OnlyDiff_OffOff { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareFilter_OnlyDiff_OffOff); } }
        public static Icon ICO_PE_CompareFilter_OnlyDiff_OnOff { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareFilter_OnlyDiff_OnOff); } }
        public static Icon ICO_PE_CompareMatchingStrategy { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareMatchingStrategy); } }
        public static Icon ICO_PE_CompareMatchingStrategy_offline { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareMatchingStrategy_offline); } }
        public static Icon ICO_PE_CompareMode_Default { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareMode_Default); } }
        public static Icon ICO_PE_CompareMode_Selection { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareMode_Selection); } }
        public static Icon ICO_PE_CompareNoAction { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareNoAction); } }
        public static Icon ICO_PE_CompareOffEqualParameter { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOffEqualParameter); } }
        public static Icon ICO_PE_CompareOffNotCompared { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOffNotCompared); } }
        /// <summary>
        /// The compare action family splits into Off and On sets with matching suffixes. Each
        /// getter still reads exactly its own Icons member, so adding a new suffix means adding the
        /// member in Icons and a getter here.
        /// </summary>
        public static Icon ICO_PE_CompareOffOnly1Action1w { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOffOnly1Action1w); } }
        public static Icon ICO_PE_CompareOffOnly1Action2w { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOffOnly1Action2w); } }
        public static Icon ICO_PE_CompareOffOnly1ActionNo { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOffOnly1ActionNo); } }
        public static Icon ICO_PE_CompareOffOnly2Action1w { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOffOnly2Action1w); } }
        public static Icon ICO_PE_CompareOffOnly2Action2w { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOffOnly2Action2w); } }
        public static Icon ICO_PE_CompareOffOnly2ActionNo { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOffOnly2ActionNo); } }
        public static Icon ICO_PE_CompareOffUnEqualAction1w { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOffUnEqualAction1w); } }
        public static Icon ICO_PE_CompareOffUnEqualAction2w { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOffUnEqualAction2w); } }
        public static Icon ICO_PE_CompareOffUnEqualActionCopy { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOffUnEqualActionCopy); } }
        public static Icon ICO_PE_CompareOffUnEqualActionMixed { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOffUnEqualActionMixed); } }
        public static Icon ICO_PE_CompareOffUnEqualActionNo { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOffUnEqualActionNo); } }
        public static Icon ICO_PE_CompareOnDiffsBelowParameter { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOnDiffsBelowParameter); } }
        public static Icon ICO_PE_CompareOnEqualParameter { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOnEqualParameter); } }
        public static Icon ICO_PE_CompareOnOnly1Action1w { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOnOnly1Action1w); } }
        public static Icon ICO_PE_CompareOnOnly1Action2w { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOnOnly1Action2w); } }
        public static Icon ICO_PE_CompareOnOnly1ActionNo { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOnOnly1ActionNo); } }
        public static Icon ICO_PE_CompareOnOnly2Action1w { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOnOnly2Action1w); } }
        public static Icon ICO_PE_CompareOnOnly2Action2w { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOnOnly2Action2w); } }
        public static Icon ICO_PE_CompareOnOnly2ActionNo { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOnOnly2ActionNo); } }
        public static Icon ICO_PE_CompareOnUnEqualAction1w { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOnUnEqualAction1w); } }
        public static Icon ICO_PE_CompareOnUnEqualAction2w { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOnUnEqualAction2w); } }
        public static Icon ICO_PE_CompareOnUnEqualActionNo { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareOnUnEqualActionNo); } }
        public static Icon ICO_PE_CompareTbFirstDifference { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareTbFirstDifference); } }
        public static Icon ICO_PE_CompareTbNextDifference { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareTbNextDifference); } }
        public static Icon ICO_PE_CompareTbOptions { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareTbOptions); } }
        public static Icon ICO_PE_CompareTbPreviousDifference { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareTbPreviousDifference); } }
        public static Icon ICO_PE_CompareTbSynchronize { get { return GetScaled16by16Icon(Icons.ICO_PE_CompareTbSynchronize); } }
        public static Icon ICO_PE_CompressedLoggingTags { get { return GetScaled16by16Icon(Icons.ICO_PE_CompressedLoggingTags); } }
        public static Icon ICO_PE_ControlPanel { get { return GetScaled16by16Icon(Icons.ICO_PE_ControlPanel); } }
        /// <summary>
        /// The "_small" suffix does not select a smaller size. This getter goes through the same
        /// 16-by-16 path as every other one.
        /// </summary>
        public static Icon ICO_PE_CreateNewItem_small { get { return GetScaled16by16Icon(Icons.ICO_PE_CreateNewItem_small); } }
        public static Icon ICO_PE_CreateNewItemDisabled { get { return GetScaled16by16Icon(Icons.ICO_PE_CreateNewItemDisabled); } }
        public static Icon ICO_PE_DataLoggingTags { get { return GetScaled16by16Icon(Icons.ICO_PE_DataLoggingTags); } }
        public static Icon ICO_PE_DataLogs { get { return GetScaled16by16Icon(Icons.ICO_PE_DataLogs); } }
        public static Icon ICO_PE_DocInfoOpen { get { return GetScaled16by16Icon(Icons.ICO_PE_DocInfoOpen); } }
        public static Icon ICO_PE_DownloadCanceled { get { return GetScaled16by16Icon(Icons.ICO_PE_DownloadCanceled); } }
        public static Icon ICO_PE_DownloadFailure { get { return GetScaled16by16Icon(Icons.ICO_PE_DownloadFailure); } }
        public static Icon ICO_PE_DownloadReady { get { return GetScaled16by16Icon(Icons.ICO_PE_DownloadReady); } }
        public static Icon ICO_PE_DownloadSuccess { get { return GetScaled16by16Icon(Icons.ICO_PE_DownloadSuccess); } }
        public static Icon ICO_PE_dummy { get { return GetScaled16by16Icon(Icons.ICO_PE_dummy); } }
        /// <summary>
        /// Like the "_small" getter above, the "_Small" suffix here does not change the requested
        /// size, which is still logicalToDevice16X16Size.
        /// </summary>
        public static Icon ICO_PE_EmptyImage_Small { get { return GetScaled16by16Icon(Icons.ICO_PE_EmptyImage_Small); } }
        public static Icon ICO_PE_EventIncoming { get { return GetScaled16by16Icon(Icons.ICO_PE_EventIncoming); } }
        public static Icon ICO_PE_EventOutgoing { get { return GetScaled16by16Icon(Icons.ICO_PE_EventOutgoing); } }
        public static Icon ICO_PE_FilterOff { get { return GetScaled16by16Icon(Icons.ICO_PE_FilterOff); } }
        public static Icon ICO_PE_FilterOn { get { return GetScaled16by16Icon(Icons.ICO_PE_FilterOn); } }
        public static Icon ICO_PE_FindReplace { get { return GetScaled16by16Icon(Icons.ICO_PE_FindReplace); } }
        public static Icon ICO_PE_FLog { get { return GetScaled16by16Icon(Icons.ICO_PE_FLog); } }
        public static Icon ICO_PE_Goto { get { return GetScaled16by16Icon(Icons.ICO_PE_Goto); } }
        public static Icon ICO_PE_GridInfo { get { return GetScaled16by16Icon(Icons.ICO_PE_GridInfo); } }
        public static Icon ICO_PE_GridStructureElement { get { return GetScaled16by16Icon(Icons.ICO_PE_GridStructureElement); } }
        public static Icon ICO_PE_GroupWindowSwitcher { get { return GetScaled16by16Icon(Icons.ICO_PE_GroupWindowSwitcher); } }
        public static Icon ICO_PE_gTb_Simulation { get { return GetScaled16by16Icon(Icons.ICO_PE_gTb_Simulation); } }
        public static Icon ICO_PE_gTbCloseProject { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbCloseProject); } }
        public static Icon ICO_PE_gTbCompile { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbCompile); } }
        public static Icon ICO_PE_gTbConsistencyCheck { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbConsistencyCheck); } }
        public static Icon ICO_PE_gTbCopy { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbCopy); } }
        public static Icon ICO_PE_gTbCopyBackupValue2StartValue { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbCopyBackupValue2StartValue); } }
        public static Icon ICO_PE_gTbCopyInitValue2StartValue { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbCopyInitValue2StartValue); } }
        public static Icon ICO_PE_gTbCopyMonitoredValue2StartValue { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbCopyMonitoredValue2StartValue); } }
        public static Icon ICO_PE_gTbCopyStartValue2BackupValue { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbCopyStartValue2BackupValue); } }
        public static Icon ICO_PE_gTbCut { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbCut); } }
        /// <summary>
        /// Dark forms of toolbar icons exist as properties but none has a case in the string-keyed
        /// overload. Only some window, arrow and Autoslide names are cached there, so
        /// "ICO_PE_gTbCutDark" returns null from it.
        /// </summary>
        public static Icon ICO_PE_gTbCutDark { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbCutDark); } }
        public static Icon ICO_PE_gTbEditorSplitHorizontal { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbEditorSplitHorizontal); } }
        public static Icon ICO_PE_gTbEditorSplitVertical { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbEditorSplitVertical); } }
        /// <summary>
        /// This is the only getter that uses GetScaled27by16Icon. Its result is wider than every
        /// other icon here, so a slot sized for 16-by-16 icons must allow for the extra width.
        /// Passing its name to the string-keyed overload returns null.
        /// </summary>
        public static Icon ICO_PE_Industrial_Copilot { get { return GetScaled27by16Icon(Icons.ICO_PE_Industrial_Copilot); } }
        public static Icon ICO_PE_gTbExport { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbExport); } }
        public static Icon ICO_PE_gTbExportDark { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbExportDark); } }
        public static Icon ICO_PE_gTbFindInEditor { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbFindInEditor); } }
        public static Icon ICO_PE_gTbFindInEditorDark { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbFindInEditorDark); } }
        public static Icon ICO_PE_gTbFindInProject { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbFindInProject); } }
        public static Icon ICO_PE_gTbFindInProjectDark { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbFindInProjectDark); } }
        /// <summary>
        /// The Deactivated online and offline getters read their own Icons members. They are not
        /// derived from the active ones at run time, so each appearance has to exist in Icons.
        /// </summary>
        public static Icon ICO_PE_gTbGoOffline { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbGoOffline); } }
        public static Icon ICO_PE_gTbGoOfflineDeactivated { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbGoOfflineDeactivated); } }
        public static Icon ICO_PE_gTbGoOnline { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbGoOnline); } }
        public static Icon ICO_PE_gTbGoOnlineDeactivated { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbGoOnlineDeactivated); } }
        public static Icon ICO_PE_gTbHelp { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbHelp); } }
        public static Icon ICO_PE_gTbHelpDark { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbHelpDark); } }
        public static Icon ICO_PE_gTbImport { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbImport); } }
        public static Icon ICO_PE_gTbImportDark { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbImportDark); } }
        public static Icon ICO_PE_gTbLoadToPG { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbLoadToPG); } }
        public static Icon ICO_PE_gTbLoadToPGDark { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbLoadToPGDark); } }
        public static Icon ICO_PE_gTbLoadToTargetSystem { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbLoadToTargetSystem); } }
        public static Icon ICO_PE_gTbLoadToTargetSystemDark { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbLoadToTargetSystemDark); } }
        public static Icon ICO_PE_gTbMCSimMeasuringFunction { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbMCSimMeasuringFunction); } }
        public static Icon ICO_PE_gTbMCSimRam2Rom { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbMCSimRam2Rom); } }
        public static Icon ICO_PE_gTbMCSimResetSettings { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbMCSimResetSettings); } }
        public static Icon ICO_PE_gTbMCSimTrace { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbMCSimTrace); } }
        public static Icon ICO_PE_gTbNewProject { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbNewProject); } }
        public static Icon ICO_PE_gTbOpenProject { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbOpenProject); } }
        public static Icon ICO_PE_gTbOpenProjectDark { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbOpenProjectDark); } }
        public static Icon ICO_PE_gTbPaste { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbPaste); } }
        public static Icon ICO_PE_gTbPrint { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbPrint); } }
        public static Icon ICO_PE_gTbRedo { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbRedo); } }
        public static Icon ICO_PE_gTbRedoDark { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbRedoDark); } }
        public static Icon ICO_PE_gTbSave { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbSave); } }
        public static Icon ICO_PE_gTbStart_A { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbStart_A); } }
        public static Icon ICO_PE_gTbStop_A { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbStop_A); } }
        public static Icon ICO_PE_gTbTrcAutomControlOpt { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbTrcAutomControlOpt); } }
        public static Icon ICO_PE_gTbUndo { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbUndo); } }
        public static Icon ICO_PE_gTbUndoDark { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbUndoDark); } }
        public static Icon ICO_PE_gTbXref { get { return GetScaled16by16Icon(Icons.ICO_PE_gTbXref); } }
        public static Icon ICO_PE_Help_Chapter { get { return GetScaled16by16Icon(Icons.ICO_PE_Help_Chapter); } }
        public static Icon ICO_PE_Help_ChapterOpen { get { return GetScaled16by16Icon(Icons.ICO_PE_Help_ChapterOpen); } }
        public static Icon ICO_PE_Help_DocumentsFolder { get { return GetScaled16by16Icon(Icons.ICO_PE_Help_DocumentsFolder); } }
        public static Icon ICO_PE_Help_Favorites { get { return GetScaled16by16Icon(Icons.ICO_PE_Help_Favorites); } }
        public static Icon ICO_PE_Help_FavoritesFolder { get { return GetScaled16by16Icon(Icons.ICO_PE_Help_FavoritesFolder); } }
        public static Icon ICO_PE_Help_SetScope { get { return GetScaled16by16Icon(Icons.ICO_PE_Help_SetScope); } }
        public static Icon ICO_PE_Help_UnsetScope { get { return GetScaled16by16Icon(Icons.ICO_PE_Help_UnsetScope); } }
        public static Icon ICO_PE_HelpLink { get { return GetScaled16by16Icon(Icons.ICO_PE_HelpLink); } }
        public static Icon ICO_PE_HelpOverviewHide { get { return GetScaled16by16Icon(Icons.ICO_PE_HelpOverviewHide); } }
        public static Icon ICO_PE_HelpOverviewShow { get { return GetScaled16by16Icon(Icons.ICO_PE_HelpOverviewShow); } }
        public static Icon ICO_PE_HelpPrint { get { return GetScaled16by16Icon(Icons.ICO_PE_HelpPrint); } }
        public static Icon ICO_PE_HelpStartAutomationSwUpdater { get { return GetScaled16by16Icon(Icons.ICO_PE_HelpStartAutomationSwUpdater); } }
        public static Icon ICO_PE_HMICompressedLogs { get { return GetScaled16by16Icon(Icons.ICO_PE_HMICompressedLogs); } }
        public static Icon ICO_PE_InspAddOns { get { return GetScaled16by16Icon(Icons.ICO_PE_InspAddOns); } }
        public static Icon ICO_PE_InspAlTabAlarmView { get { return GetScaled16by16Icon(Icons.ICO_PE_InspAlTabAlarmView); } }
        public static Icon ICO_PE_InspAlTabArchiveView { get { return GetScaled16by16Icon(Icons.ICO_PE_InspAlTabArchiveView); } }
        public static Icon ICO_PE_InspAlTbAlarmIgnore { get { return GetScaled16by16Icon(Icons.ICO_PE_InspAlTbAlarmIgnore); } }
        public static Icon ICO_PE_InspAlTbAlarmQuitAll { get { return GetScaled16by16Icon(Icons.ICO_PE_InspAlTbAlarmQuitAll); } }
        public static Icon ICO_PE_InspAlTbAlarmQuitSingle { get { return GetScaled16by16Icon(Icons.ICO_PE_InspAlTbAlarmQuitSingle); } }
        public static Icon ICO_PE_InspAlTbArchiveEmpty { get { return GetScaled16by16Icon(Icons.ICO_PE_InspAlTbArchiveEmpty); } }
        public static Icon ICO_PE_InspAlTbArchiveExport { get { return GetScaled16by16Icon(Icons.ICO_PE_InspAlTbArchiveExport); } }
        public static Icon ICO_PE_InspAlTbAutoscroll { get { return GetScaled16by16Icon(Icons.ICO_PE_InspAlTbAutoscroll); } }
        public static Icon ICO_PE_InspAlTbMultiline { get { return GetScaled16by16Icon(Icons.ICO_PE_InspAlTbMultiline); } }
        public static Icon ICO_PE_InspInfo { get { return GetScaled16by16Icon(Icons.ICO_PE_InspInfo); } }
        public static Icon ICO_PE_InspProperty { get { return GetScaled16by16Icon(Icons.ICO_PE_InspProperty); } }
        public static Icon ICO_PE_Instance_in_Multi_instanceDB { get { return GetScaled16by16Icon(Icons.ICO_PE_Instance_in_Multi_instanceDB); } }
        public static Icon ICO_PE_IntelliSense { get { return GetScaled16by16Icon(Icons.ICO_PE_IntelliSense); } }
        public static Icon ICO_PE_IntelliSenseDisabled { get { return GetScaled16by16Icon(Icons.ICO_PE_IntelliSenseDisabled); } }
        /// <summary>
        /// The five LED colours are separate sources. A caller showing a status picks the getter,
        /// and each read rescales that colour's icon anew.
        /// </summary>
        public static Icon ICO_PE_LEDBlue { get { return GetScaled16by16Icon(Icons.ICO_PE_LEDBlue); } }
        public static Icon ICO_PE_LEDGreen { get { return GetScaled16by16Icon(Icons.ICO_PE_LEDGreen); } }
        public static Icon ICO_PE_LEDGrey { get { return GetScaled16by16Icon(Icons.ICO_PE_LEDGrey); } }
        public static Icon ICO_PE_LEDRed { get { return GetScaled16by16Icon(Icons.ICO_PE_LEDRed); } }
        public static Icon ICO_PE_LEDYellow { get { return GetScaled16by16Icon(Icons.ICO_PE_LEDYellow); } }
        public static Icon ICO_PE_Legend { get { return GetScaled16by16Icon(Icons.ICO_PE_Legend); } }
        public static Icon ICO_PE_LibCleanup { get { return GetScaled16by16Icon(Icons.ICO_PE_LibCleanup); } }
        public static Icon ICO_PE_LibDiscardChanges { get { return GetScaled16by16Icon(Icons.ICO_PE_LibDiscardChanges); } }
        public static Icon ICO_PE_LibHarmonizeProject { get { return GetScaled16by16Icon(Icons.ICO_PE_LibHarmonizeProject); } }
        public static Icon ICO_PE_LibraryManagement { get { return GetScaled16by16Icon(Icons.ICO_PE_LibraryManagement); } }
        public static Icon ICO_PE_LibraryUsage { get { return GetScaled16by16Icon(Icons.ICO_PE_LibraryUsage); } }
        public static Icon ICO_PE_LibReleaseVersion { get { return GetScaled16by16Icon(Icons.ICO_PE_LibReleaseVersion); } }
        public static Icon ICO_PE_LibTerminateConnection { get { return GetScaled16by16Icon(Icons.ICO_PE_LibTerminateConnection); } }
        public static Icon ICO_PE_LineChangedInUse { get { return GetScaled16by16Icon(Icons.ICO_PE_LineChangedInUse); } }
        public static Icon ICO_PE_LineLocked { get { return GetScaled16by16Icon(Icons.ICO_PE_LineLocked); } }
        public static Icon ICO_PE_LineLockedAll { get { return GetScaled16by16Icon(Icons.ICO_PE_LineLockedAll); } }
        public static Icon ICO_PE_LineNoAktionPossible { get { return GetScaled16by16Icon(Icons.ICO_PE_LineNoAktionPossible); } }
        public static Icon ICO_PE_MtbTbConfiguration { get { return GetScaled16by16Icon(Icons.ICO_PE_MtbTbConfiguration); } }
        public static Icon ICO_PE_MtbTbMenu { get { return GetScaled16by16Icon(Icons.ICO_PE_MtbTbMenu); } }
        public static Icon ICO_PE_MtbTbMenuEntry { get { return GetScaled16by16Icon(Icons.ICO_PE_MtbTbMenuEntry); } }
        public static Icon ICO_PE_MtbTbToolBar { get { return GetScaled16by16Icon(Icons.ICO_PE_MtbTbToolBar); } }
        public static Icon ICO_PE_MtbTbToolBarEntry { get { return GetScaled16by16Icon(Icons.ICO_PE_MtbTbToolBarEntry); } }
        public static Icon ICO_PE_NetInterface { get { return GetScaled16by16Icon(Icons.ICO_PE_NetInterface); } }
        public static Icon ICO_PE_NoHardware { get { return GetScaled16by16Icon(Icons.ICO_PE_NoHardware); } }
        public static Icon ICO_PE_ObjectList { get { return GetScaled16by16Icon(Icons.ICO_PE_ObjectList); } }
        public static Icon ICO_PE_ObjectListDisabled { get { return GetScaled16by16Icon(Icons.ICO_PE_ObjectListDisabled); } }
        public static Icon ICO_PE_ObjectPicker { get { return GetScaled16by16Icon(Icons.ICO_PE_ObjectPicker); } }
        public static Icon ICO_PE_OPCServer { get { return GetScaled16by16Icon(Icons.ICO_PE_OPCServer); } }
        public static Icon ICO_PE_OverlayAbort { get { return GetScaled16by16Icon(Icons.ICO_PE_OverlayAbort); } }
        public static Icon ICO_PE_OverlayLibrary_AggregatedStates { get { return GetScaled16by16Icon(Icons.ICO_PE_OverlayLibrary_AggregatedStates); } }
        public static Icon ICO_PE_OverlayLicenseMissing { get { return GetScaled16by16Icon(Icons.ICO_PE_OverlayLicenseMissing); } }
        public static Icon ICO_PE_OverlayTOInconsistent { get { return GetScaled16by16Icon(Icons.ICO_PE_OverlayTOInconsistent); } }
        public static Icon ICO_PE_Pause { get { return GetScaled16by16Icon(Icons.ICO_PE_Pause); } }
        public static Icon ICO_PE_PCApplication { get { return GetScaled16by16Icon(Icons.ICO_PE_PCApplication); } }
        public static Icon ICO_PE_Play { get { return GetScaled16by16Icon(Icons.ICO_PE_Play); } }
        public static Icon ICO_PE_PlayRepeat { get { return GetScaled16by16Icon(Icons.ICO_PE_PlayRepeat); } }
        public static Icon ICO_PE_PointerAccess { get { return GetScaled16by16Icon(Icons.ICO_PE_PointerAccess); } }
        public static Icon ICO_PE_PVC_StepDefault { get { return GetScaled16by16Icon(Icons.ICO_PE_PVC_StepDefault); } }
        public static Icon ICO_PE_PVC_StepDone { get { return GetScaled16by16Icon(Icons.ICO_PE_PVC_StepDone); } }
        public static Icon ICO_PE_PVC_StepOpen { get { return GetScaled16by16Icon(Icons.ICO_PE_PVC_StepOpen); } }
        public static Icon ICO_PE_PVCHierarchyLevel { get { return GetScaled16by16Icon(Icons.ICO_PE_PVCHierarchyLevel); } }
        /// <summary>
        /// Each radio button appearance, like each checkbox appearance, is its own Icons member.
        /// These getters share only the scaling step and the device size.
        /// </summary>
        public static Icon ICO_PE_RadiobuttonChecked { get { return GetScaled16by16Icon(Icons.ICO_PE_RadiobuttonChecked); } }
        public static Icon ICO_PE_RadiobuttonCheckedDisabled { get { return GetScaled16by16Icon(Icons.ICO_PE_RadiobuttonCheckedDisabled); } }
        public static Icon ICO_PE_RadiobuttonCheckedDown { get { return GetScaled16by16Icon(Icons.ICO_PE_RadiobuttonCheckedDown); } }
        public static Icon ICO_PE_RadiobuttonCheckedHover { get { return GetScaled16by16Icon(Icons.ICO_PE_RadiobuttonCheckedHover); } }
        public static Icon ICO_PE_RadiobuttonCheckedReadonly { get { return GetScaled16by16Icon(Icons.ICO_PE_RadiobuttonCheckedReadonly); } }
        public static Icon ICO_PE_RadiobuttonUnchecked { get { return GetScaled16by16Icon(Icons.ICO_PE_RadiobuttonUnchecked); } }
        public static Icon ICO_PE_RadiobuttonUncheckedDisabled { get { return GetScaled16by16Icon(Icons.ICO_PE_RadiobuttonUncheckedDisabled); } }
        public static Icon ICO_PE_RadiobuttonUncheckedDown { get { return GetScaled16by16Icon(Icons.ICO_PE_RadiobuttonUncheckedDown); } }
        public static Icon ICO_PE_RadiobuttonUncheckedHover { get { return GetScaled16by16Icon(Icons.ICO_PE_RadiobuttonUncheckedHover); } }
        public static Icon ICO_PE_RadiobuttonUncheckedReadonly { get { return GetScaled16by16Icon(Icons.ICO_PE_RadiobuttonUncheckedReadonly); } }
        public static Icon ICO_PE_RecipeExport { get { return GetScaled16by16Icon(Icons.ICO_PE_RecipeExport); } }
        public static Icon ICO_PE_RecipeImport { get { return GetScaled16by16Icon(Icons.ICO_PE_RecipeImport); } }
        public static Icon ICO_PE_RecipesFolder { get { return GetScaled16by16Icon(Icons.ICO_PE_RecipesFolder); } }
        public static Icon ICO_PE_Record { get { return GetScaled16by16Icon(Icons.ICO_PE_Record); } }
        public static Icon ICO_PE_RecycleBin { get { return GetScaled16by16Icon(Icons.ICO_PE_RecycleBin); } }
        public static Icon ICO_PE_RedoAuto { get { return GetScaled16by16Icon(Icons.ICO_PE_RedoAuto); } }
        public static Icon ICO_PE_RedoEditor { get { return GetScaled16by16Icon(Icons.ICO_PE_RedoEditor); } }
        public static Icon ICO_PE_RedoSpecial { get { return GetScaled16by16Icon(Icons.ICO_PE_RedoSpecial); } }
        public static Icon ICO_PE_ReportCreateSystemReports { get { return GetScaled16by16Icon(Icons.ICO_PE_ReportCreateSystemReports); } }
        public static Icon ICO_PE_Resources { get { return GetScaled16by16Icon(Icons.ICO_PE_Resources); } }
        public static Icon ICO_PE_RetainIndicator { get { return GetScaled16by16Icon(Icons.ICO_PE_RetainIndicator); } }
        public static Icon ICO_PE_RetainSetting { get { return GetScaled16by16Icon(Icons.ICO_PE_RetainSetting); } }
        public static Icon ICO_PE_RSE { get { return GetScaled16by16Icon(Icons.ICO_PE_RSE); } }
        public static Icon ICO_PE_RsecTbAuthorization { get { return GetScaled16by16Icon(Icons.ICO_PE_RsecTbAuthorization); } }
        public static Icon ICO_PE_RsecTbGroupImported { get { return GetScaled16by16Icon(Icons.ICO_PE_RsecTbGroupImported); } }
        public static Icon ICO_PE_RsecTbUser { get { return GetScaled16by16Icon(Icons.ICO_PE_RsecTbUser); } }
        public static Icon ICO_PE_RsecTbUserImported { get { return GetScaled16by16Icon(Icons.ICO_PE_RsecTbUserImported); } }
        public static Icon ICO_PE_Rtm16Bit { get { return GetScaled16by16Icon(Icons.ICO_PE_Rtm16Bit); } }
        public static Icon ICO_PE_Rtm32Bit { get { return GetScaled16by16Icon(Icons.ICO_PE_Rtm32Bit); } }
        public static Icon ICO_PE_Rtm32BitOver { get { return GetScaled16by16Icon(Icons.ICO_PE_Rtm32BitOver); } }
        public static Icon ICO_PE_RTStart { get { return GetScaled16by16Icon(Icons.ICO_PE_RTStart); } }
        public static Icon ICO_PE_RTStop { get { return GetScaled16by16Icon(Icons.ICO_PE_RTStop); } }
        public static Icon ICO_PE_RuntimeUserAdmin { get { return GetScaled16by16Icon(Icons.ICO_PE_RuntimeUserAdmin); } }
        public static Icon ICO_PE_SafetyPasswort { get { return GetScaled16by16Icon(Icons.ICO_PE_SafetyPasswort); } }
        public static Icon ICO_PE_ScriptingCompile { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingCompile); } }
        public static Icon ICO_PE_ScriptingConvertCScript { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingConvertCScript); } }
        public static Icon ICO_PE_ScriptingConvertFunctionlist { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingConvertFunctionlist); } }
        public static Icon ICO_PE_ScriptingConvertVBScript { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingConvertVBScript); } }
        public static Icon ICO_PE_ScriptingDatatype { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingDatatype); } }
        public static Icon ICO_PE_ScriptingFolder { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingFolder); } }
        public static Icon ICO_PE_ScriptingKeyword { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingKeyword); } }
        public static Icon ICO_PE_ScriptingPpConstant { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingPpConstant); } }
        public static Icon ICO_PE_ScriptingPpInterface { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingPpInterface); } }
        public static Icon ICO_PE_ScriptingPpLocalTag { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingPpLocalTag); } }
        public static Icon ICO_PE_ScriptingPpMethod { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingPpMethod); } }
        public static Icon ICO_PE_ScriptingPpProperty { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingPpProperty); } }
        public static Icon ICO_PE_ScriptingPpSystemFunction { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingPpSystemFunction); } }
        public static Icon ICO_PE_ScriptingPpUserScript { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingPpUserScript); } }
        public static Icon ICO_PE_ScriptingPpVbsConstant { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingPpVbsConstant); } }
        public static Icon ICO_PE_ScriptingPpVbsFunction { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingPpVbsFunction); } }
        public static Icon ICO_PE_ScriptingPpVbsObjects { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingPpVbsObjects); } }
        public static Icon ICO_PE_ScriptingStructure { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingStructure); } }
        public static Icon ICO_PE_ScriptingTbBookmarkDelete { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbBookmarkDelete); } }
        public static Icon ICO_PE_ScriptingTbBookmarkGotoNext { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbBookmarkGotoNext); } }
        public static Icon ICO_PE_ScriptingTbBookmarkGotoPrevious { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbBookmarkGotoPrevious); } }
        public static Icon ICO_PE_ScriptingTbBookmarkNew { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbBookmarkNew); } }
        public static Icon ICO_PE_ScriptingTbCheckSyntax { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbCheckSyntax); } }
        public static Icon ICO_PE_ScriptingTbClearBookmarks { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbClearBookmarks); } }
        public static Icon ICO_PE_ScriptingTbComment { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbComment); } }
        public static Icon ICO_PE_ScriptingTbFold { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbFold); } }
        public static Icon ICO_PE_ScriptingTbFoldingOnOff { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbFoldingOnOff); } }
        public static Icon ICO_PE_ScriptingTbLevelOpenFirst { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbLevelOpenFirst); } }
        public static Icon ICO_PE_ScriptingTbLineGoto { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbLineGoto); } }
        public static Icon ICO_PE_ScriptingTbLineShowHide { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbLineShowHide); } }
        public static Icon ICO_PE_ScriptingTbListMembers { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbListMembers); } }
        public static Icon ICO_PE_ScriptingTbListObjects { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbListObjects); } }
        public static Icon ICO_PE_ScriptingTbListScripts { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbListScripts); } }
        public static Icon ICO_PE_ScriptingTbListSystemFunctions { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbListSystemFunctions); } }
        public static Icon ICO_PE_ScriptingTbListVBSConstants { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbListVBSConstants); } }
        public static Icon ICO_PE_ScriptingTbListVBSFunctions { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbListVBSFunctions); } }
        public static Icon ICO_PE_ScriptingTbOutdent { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbOutdent); } }
        public static Icon ICO_PE_ScriptingTbParameterInfo { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbParameterInfo); } }
        public static Icon ICO_PE_ScriptingTbQuickInfo { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbQuickInfo); } }
        public static Icon ICO_PE_ScriptingTbSelectionFormat { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbSelectionFormat); } }
        public static Icon ICO_PE_ScriptingTbSequenceCreate { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbSequenceCreate); } }
        public static Icon ICO_PE_ScriptingTbTemplate { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbTemplate); } }
        public static Icon ICO_PE_ScriptingTbTemplateFolder { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbTemplateFolder); } }
        public static Icon ICO_PE_ScriptingTbTemplateSelected { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbTemplateSelected); } }
        public static Icon ICO_PE_ScriptingTbToggleBookmark { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbToggleBookmark); } }
        public static Icon ICO_PE_ScriptingTbTrigger { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbTrigger); } }
        public static Icon ICO_PE_ScriptingTbUncomment { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbUncomment); } }
        public static Icon ICO_PE_ScriptingTbUnfold { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbUnfold); } }
        public static Icon ICO_PE_ScriptingVariable { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingVariable); } }
        public static Icon ICO_PE_SearchMatchAuthor { get { return GetScaled16by16Icon(Icons.ICO_PE_SearchMatchAuthor); } }
        public static Icon ICO_PE_SearchMatchComment { get { return GetScaled16by16Icon(Icons.ICO_PE_SearchMatchComment); } }
        public static Icon ICO_PE_SearchMatchName { get { return GetScaled16by16Icon(Icons.ICO_PE_SearchMatchName); } }
        public static Icon ICO_PE_SearchMatchText { get { return GetScaled16by16Icon(Icons.ICO_PE_SearchMatchText); } }
        public static Icon ICO_PE_Sequence { get { return GetScaled16by16Icon(Icons.ICO_PE_Sequence); } }
        public static Icon ICO_PE_SequenceActive { get { return GetScaled16by16Icon(Icons.ICO_PE_SequenceActive); } }
        public static Icon ICO_PE_SequenceBegin { get { return GetScaled16by16Icon(Icons.ICO_PE_SequenceBegin); } }
        public static Icon ICO_PE_SequenceEnd { get { return GetScaled16by16Icon(Icons.ICO_PE_SequenceEnd); } }
        public static Icon ICO_PE_SequenceFolder { get { return GetScaled16by16Icon(Icons.ICO_PE_SequenceFolder); } }
        public static Icon ICO_PE_SetupActive { get { return GetScaled16by16Icon(Icons.ICO_PE_SetupActive); } }
        public static Icon ICO_PE_SetupChange { get { return GetScaled16by16Icon(Icons.ICO_PE_SetupChange); } }
        public static Icon ICO_PE_SetupComponent { get { return GetScaled16by16Icon(Icons.ICO_PE_SetupComponent); } }
        public static Icon ICO_PE_SetupComponentInfo { get { return GetScaled16by16Icon(Icons.ICO_PE_SetupComponentInfo); } }
        public static Icon ICO_PE_SetupDeinstall { get { return GetScaled16by16Icon(Icons.ICO_PE_SetupDeinstall); } }
        public static Icon ICO_PE_SetupEmpty { get { return GetScaled16by16Icon(Icons.ICO_PE_SetupEmpty); } }
        public static Icon ICO_PE_SetupError { get { return GetScaled16by16Icon(Icons.ICO_PE_SetupError); } }
        public static Icon ICO_PE_SetupHaveDisk { get { return GetScaled16by16Icon(Icons.ICO_PE_SetupHaveDisk); } }
        public static Icon ICO_PE_SetupInstall { get { return GetScaled16by16Icon(Icons.ICO_PE_SetupInstall); } }
        public static Icon ICO_PE_SetupInstalled { get { return GetScaled16by16Icon(Icons.ICO_PE_SetupInstalled); } }
        public static Icon ICO_PE_SetupMin { get { return GetScaled16by16Icon(Icons.ICO_PE_SetupMin); } }
        public static Icon ICO_PE_SetupNotInstalled { get { return GetScaled16by16Icon(Icons.ICO_PE_SetupNotInstalled); } }
        public static Icon ICO_PE_SetupOK { get { return GetScaled16by16Icon(Icons.ICO_PE_SetupOK); } }
        public static Icon ICO_PE_SetupOpen { get { return GetScaled16by16Icon(Icons.ICO_PE_SetupOpen); } }
        public static Icon ICO_PE_SetupTypical { get { return GetScaled16by16Icon(Icons.ICO_PE_SetupTypical); } }
        public static Icon ICO_PE_SetupUser { get { return GetScaled16by16Icon(Icons.ICO_PE_SetupUser); } }
        public static Icon ICO_PE_SimTable { get { return GetScaled16by16Icon(Icons.ICO_PE_SimTable); } }
        public static Icon ICO_PE_SimTableFolder { get { return GetScaled16by16Icon(Icons.ICO_PE_SimTableFolder); } }
        public static Icon ICO_PE_SoftwareInstalledPck { get { return GetScaled16by16Icon(Icons.ICO_PE_SoftwareInstalledPck); } }
        public static Icon ICO_PE_SriptingTbListMembers { get { return GetScaled16by16Icon(Icons.ICO_PE_SriptingTbListMembers); } }
        public static Icon ICO_PE_StatusCanMarkDisabled { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusCanMarkDisabled); } }
        public static Icon ICO_PE_StatusCanMarkForCheckIn { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusCanMarkForCheckIn); } }
        public static Icon ICO_PE_StatusDeviceExists { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusDeviceExists); } }
        public static Icon ICO_PE_StatusDeviceNew { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusDeviceNew); } }
        public static Icon ICO_PE_StatusFailsafe { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusFailsafe); } }
        public static Icon ICO_PE_ScriptingTbConvertFunctionList { get { return GetScaled16by16Icon(Icons.ICO_PE_ScriptingTbConvertFunctionList); } }
        public static Icon ICO_PE_StatusMarkedByOtherUser { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusMarkedByOtherUser); } }
        public static Icon ICO_PE_StatusMarkedByOtherUserAndMe { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusMarkedByOtherUserAndMe); } }
        public static Icon ICO_PE_StatusMarkedDisabled { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusMarkedDisabled); } }
        public static Icon ICO_PE_StatusMarkedForCheckIn { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusMarkedForCheckIn); } }
        public static Icon ICO_PE_StatusMUCommissioningActive { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusMUCommissioningActive); } }
        public static Icon ICO_PE_StatusMUCommissioningAsynchronActive { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusMUCommissioningAsynchronActive); } }
        public static Icon ICO_PE_StatusMUCommissioningInactive { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusMUCommissioningInactive); } }
        public static Icon ICO_PE_StatusMUCommissioningSyncronActive { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusMUCommissioningSyncronActive); } }
        public static Icon ICO_PE_StatusMUCommissioningSyncronActive_Disabled { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusMUCommissioningSyncronActive_Disabled); } }
        public static Icon ICO_PE_StatusNetworkActive { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusNetworkActive); } }
        public static Icon ICO_PE_StatusNetworkError { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusNetworkError); } }
        public static Icon ICO_PE_StatusNetworkLinkDown { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusNetworkLinkDown); } }
        public static Icon ICO_PE_StatusNetworkOperational { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusNetworkOperational); } }
        public static Icon ICO_PE_StatusNetworkOperationalNot { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusNetworkOperationalNot); } }
        public static Icon ICO_PE_StatusNetworkRemoved { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusNetworkRemoved); } }
        public static Icon ICO_PE_StatusNetworkSimulated { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusNetworkSimulated); } }
        public static Icon ICO_PE_StatusNetworkUnknown { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusNetworkUnknown); } }
        public static Icon ICO_PE_StatusOnDiagHWIncompatible { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusOnDiagHWIncompatible); } }
        public static Icon ICO_PE_StatusServerConnected { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusServerConnected); } }
        public static Icon ICO_PE_StatusServerDisconnected { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusServerDisconnected); } }
        public static Icon ICO_PE_StatusServerLocked { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusServerLocked); } }
        public static Icon ICO_PE_StatusServerOffline { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusServerOffline); } }
        public static Icon ICO_PE_StatusSplitDevice { get { return GetScaled16by16Icon(Icons.ICO_PE_StatusSplitDevice); } }
        public static Icon ICO_PE_Stop { get { return GetScaled16by16Icon(Icons.ICO_PE_Stop); } }
        public static Icon ICO_PE_SymbolCircle { get { return GetScaled16by16Icon(Icons.ICO_PE_SymbolCircle); } }
        public static Icon ICO_PE_SymbolSquare { get { return GetScaled16by16Icon(Icons.ICO_PE_SymbolSquare); } }
        public static Icon ICO_PE_SymbolTriangle { get { return GetScaled16by16Icon(Icons.ICO_PE_SymbolTriangle); } }
        public static Icon ICO_PE_SysDiagSettings { get { return GetScaled16by16Icon(Icons.ICO_PE_SysDiagSettings); } }
        public static Icon ICO_PE_SystemMemory { get { return GetScaled16by16Icon(Icons.ICO_PE_SystemMemory); } }
        public static Icon ICO_PE_TabCardNewInfo { get { return GetScaled16by16Icon(Icons.ICO_PE_TabCardNewInfo); } }
        public static Icon ICO_PE_TabCompareEditorOffline { get { return GetScaled16by16Icon(Icons.ICO_PE_TabCompareEditorOffline); } }
        public static Icon ICO_PE_TabCompareEditorOnline { get { return GetScaled16by16Icon(Icons.ICO_PE_TabCompareEditorOnline); } }
        public static Icon ICO_PE_TabGraphicList { get { return GetScaled16by16Icon(Icons.ICO_PE_TabGraphicList); } }
        public static Icon ICO_PE_TabHistoricalData { get { return GetScaled16by16Icon(Icons.ICO_PE_TabHistoricalData); } }
        public static Icon ICO_PE_TabLibrary { get { return GetScaled16by16Icon(Icons.ICO_PE_TabLibrary); } }
        public static Icon ICO_PE_TabTasks { get { return GetScaled16by16Icon(Icons.ICO_PE_TabTasks); } }
        public static Icon ICO_PE_TabViewCallStructure { get { return GetScaled16by16Icon(Icons.ICO_PE_TabViewCallStructure); } }
        public static Icon ICO_PE_TaskCardMode { get { return GetScaled16by16Icon(Icons.ICO_PE_TaskCardMode); } }
        public static Icon ICO_PE_Tb_ChangePassword { get { return GetScaled16by16Icon(Icons.ICO_PE_Tb_ChangePassword); } }
        public static Icon ICO_PE_Tb_CheckAll { get { return GetScaled16by16Icon(Icons.ICO_PE_Tb_CheckAll); } }
        public static Icon ICO_PE_Tb_FilterMarkConflicts { get { return GetScaled16by16Icon(Icons.ICO_PE_Tb_FilterMarkConflicts); } }
        public static Icon ICO_PE_Tb_LoggedInUser { get { return GetScaled16by16Icon(Icons.ICO_PE_Tb_LoggedInUser); } }
        public static Icon ICO_PE_Tb_ResetSettings { get { return GetScaled16by16Icon(Icons.ICO_PE_Tb_ResetSettings); } }
        public static Icon ICO_PE_Tb_UMAC_CheckSyncStatus { get { return GetScaled16by16Icon(Icons.ICO_PE_Tb_UMAC_CheckSyncStatus); } }
        public static Icon ICO_PE_Tb_UMAC_Sync { get { return GetScaled16by16Icon(Icons.ICO_PE_Tb_UMAC_Sync); } }
        public static Icon ICO_PE_Tb_UncheckAll { get { return GetScaled16by16Icon(Icons.ICO_PE_Tb_UncheckAll); } }
        public static Icon ICO_PE_TbAddGraphic { get { return GetScaled16by16Icon(Icons.ICO_PE_TbAddGraphic); } }
        public static Icon ICO_PE_TbAlarmsExport { get { return GetScaled16by16Icon(Icons.ICO_PE_TbAlarmsExport); } }
        public static Icon ICO_PE_TbAlphaDown { get { return GetScaled16by16Icon(Icons.ICO_PE_TbAlphaDown); } }
        public static Icon ICO_PE_TbAlphaUp { get { return GetScaled16by16Icon(Icons.ICO_PE_TbAlphaUp); } }
        public static Icon ICO_PE_TbAlwaysOnTop { get { return GetScaled16by16Icon(Icons.ICO_PE_TbAlwaysOnTop); } }
        public static Icon ICO_PE_TbApplyChanges { get { return GetScaled16by16Icon(Icons.ICO_PE_TbApplyChanges); } }
        public static Icon ICO_PE_TbArchivDelete { get { return GetScaled16by16Icon(Icons.ICO_PE_TbArchivDelete); } }
        public static Icon ICO_PE_TbArchivGenerate { get { return GetScaled16by16Icon(Icons.ICO_PE_TbArchivGenerate); } }
        public static Icon ICO_PE_TbArchivRestore { get { return GetScaled16by16Icon(Icons.ICO_PE_TbArchivRestore); } }
        public static Icon ICO_PE_TbBack { get { return GetScaled16by16Icon(Icons.ICO_PE_TbBack); } }
        public static Icon ICO_PE_TbCalcDivide { get { return GetScaled16by16Icon(Icons.ICO_PE_TbCalcDivide); } }
        public static Icon ICO_PE_TbCalcMinus { get { return GetScaled16by16Icon(Icons.ICO_PE_TbCalcMinus); } }
        public static Icon ICO_PE_TbCalcMultiply { get { return GetScaled16by16Icon(Icons.ICO_PE_TbCalcMultiply); } }
        public static Icon ICO_PE_TbCalcPlus { get { return GetScaled16by16Icon(Icons.ICO_PE_TbCalcPlus); } }
        public static Icon ICO_PE_TbCategoryDown { get { return GetScaled16by16Icon(Icons.ICO_PE_TbCategoryDown); } }
        public static Icon ICO_PE_TbCategoryUp { get { return GetScaled16by16Icon(Icons.ICO_PE_TbCategoryUp); } }
        public static Icon ICO_PE_TbCheckin { get { return GetScaled16by16Icon(Icons.ICO_PE_TbCheckin); } }
        public static Icon ICO_PE_TbCheckout { get { return GetScaled16by16Icon(Icons.ICO_PE_TbCheckout); } }
        public static Icon ICO_PE_TbCollapseFirstLevel { get { return GetScaled16by16Icon(Icons.ICO_PE_TbCollapseFirstLevel); } }
        public static Icon ICO_PE_TbCollapseLevels { get { return GetScaled16by16Icon(Icons.ICO_PE_TbCollapseLevels); } }
        public static Icon ICO_PE_TbCollapseSelected { get { return GetScaled16by16Icon(Icons.ICO_PE_TbCollapseSelected); } }
        public static Icon ICO_PE_TbCompactmode { get { return GetScaled16by16Icon(Icons.ICO_PE_TbCompactmode); } }
        public static Icon ICO_PE_TbCompare { get { return GetScaled16by16Icon(Icons.ICO_PE_TbCompare); } }
        public static Icon ICO_PE_TbCompareMerge { get { return GetScaled16by16Icon(Icons.ICO_PE_TbCompareMerge); } }
        public static Icon ICO_PE_TbCompareOffOff { get { return GetScaled16by16Icon(Icons.ICO_PE_TbCompareOffOff); } }
        public static Icon ICO_PE_TbCompareOnOff { get { return GetScaled16by16Icon(Icons.ICO_PE_TbCompareOnOff); } }
        public static Icon ICO_PE_TbCreateGroupFolder { get { return GetScaled16by16Icon(Icons.ICO_PE_TbCreateGroupFolder); } }
        public static Icon ICO_PE_TbCreateNewFolder { get { return GetScaled16by16Icon(Icons.ICO_PE_TbCreateNewFolder); } }
        public static Icon ICO_PE_TbDelete { get { return GetScaled16by16Icon(Icons.ICO_PE_TbDelete); } }
        public static Icon ICO_PE_TbDocumentationReportCreate { get { return GetScaled16by16Icon(Icons.ICO_PE_TbDocumentationReportCreate); } }
        public static Icon ICO_PE_TbDocumentationReportOpen { get { return GetScaled16by16Icon(Icons.ICO_PE_TbDocumentationReportOpen); } }
        public static Icon ICO_PE_TbEditServerProject { get { return GetScaled16by16Icon(Icons.ICO_PE_TbEditServerProject); } }
        public static Icon ICO_PE_TbExpandAll { get { return GetScaled16by16Icon(Icons.ICO_PE_TbExpandAll); } }
        public static Icon ICO_PE_TbExpandImages { get { return GetScaled16by16Icon(Icons.ICO_PE_TbExpandImages); } }
        public static Icon ICO_PE_TbExpandLevels { get { return GetScaled16by16Icon(Icons.ICO_PE_TbExpandLevels); } }
        public static Icon ICO_PE_TbExpandSelected { get { return GetScaled16by16Icon(Icons.ICO_PE_TbExpandSelected); } }
        public static Icon ICO_PE_TbExplorer { get { return GetScaled16by16Icon(Icons.ICO_PE_TbExplorer); } }
        public static Icon ICO_PE_TbExplorerClose { get { return GetScaled16by16Icon(Icons.ICO_PE_TbExplorerClose); } }
        public static Icon ICO_PE_TbExplorerOpen { get { return GetScaled16by16Icon(Icons.ICO_PE_TbExplorerOpen); } }
        public static Icon ICO_PE_TbExportList { get { return GetScaled16by16Icon(Icons.ICO_PE_TbExportList); } }
        public static Icon ICO_PE_TbExportParameterlist { get { return GetScaled16by16Icon(Icons.ICO_PE_TbExportParameterlist); } }
        public static Icon ICO_PE_TbExportPreview { get { return GetScaled16by16Icon(Icons.ICO_PE_TbExportPreview); } }
        public static Icon ICO_PE_TbExportProxy { get { return GetScaled16by16Icon(Icons.ICO_PE_TbExportProxy); } }
        public static Icon ICO_PE_TbFailsafeFilter { get { return GetScaled16by16Icon(Icons.ICO_PE_TbFailsafeFilter); } }
        public static Icon ICO_PE_TbFlatView { get { return GetScaled16by16Icon(Icons.ICO_PE_TbFlatView); } }
        public static Icon ICO_PE_TbForward { get { return GetScaled16by16Icon(Icons.ICO_PE_TbForward); } }
        public static Icon ICO_PE_TbGridIndent { get { return GetScaled16by16Icon(Icons.ICO_PE_TbGridIndent); } }
        public static Icon ICO_PE_TbGridMoveLineDown { get { return GetScaled16by16Icon(Icons.ICO_PE_TbGridMoveLineDown); } }
        /// <summary>
        /// The Disabled move-line getters are independent sources, not greyed copies of the enabled
        /// ones. Both forms must be present in Icons for the pair to work.
        /// </summary>
        public static Icon ICO_PE_TbGridMoveLineDownDisabled { get { return GetScaled16by16Icon(Icons.ICO_PE_TbGridMoveLineDownDisabled); } }
        public static Icon ICO_PE_TbGridMoveLineUp { get { return GetScaled16by16Icon(Icons.ICO_PE_TbGridMoveLineUp); } }
        public static Icon ICO_PE_TbGridMoveLineUpDisabled { get { return GetScaled16by16Icon(Icons.ICO_PE_TbGridMoveLineUpDisabled); } }
        public static Icon ICO_PE_TbGridOutdent { get { return GetScaled16by16Icon(Icons.ICO_PE_TbGridOutdent); } }
        public static Icon ICO_PE_TbGridShow { get { return GetScaled16by16Icon(Icons.ICO_PE_TbGridShow); } }
        public static Icon ICO_PE_TbGridSnapTo { get { return GetScaled16by16Icon(Icons.ICO_PE_TbGridSnapTo); } }
        public static Icon ICO_PE_TbHome { get { return GetScaled16by16Icon(Icons.ICO_PE_TbHome); } }
        public static Icon ICO_PE_TbImportList { get { return GetScaled16by16Icon(Icons.ICO_PE_TbImportList); } }
        public static Icon ICO_PE_TbImportLocal { get { return GetScaled16by16Icon(Icons.ICO_PE_TbImportLocal); } }
        public static Icon ICO_PE_TbImportNetwork { get { return GetScaled16by16Icon(Icons.ICO_PE_TbImportNetwork); } }
        public static Icon ICO_PE_TbImportParameterlist { get { return GetScaled16by16Icon(Icons.ICO_PE_TbImportParameterlist); } }
        public static Icon ICO_PE_TbIndentDecrease { get { return GetScaled16by16Icon(Icons.ICO_PE_TbIndentDecrease); } }
        public static Icon ICO_PE_TbIndentIncrease { get { return GetScaled16by16Icon(Icons.ICO_PE_TbIndentIncrease); } }
        public static Icon ICO_PE_TbInitializeProxy { get { return GetScaled16by16Icon(Icons.ICO_PE_TbInitializeProxy); } }
        public static Icon ICO_PE_TbKeyboardWin { get { return GetScaled16by16Icon(Icons.ICO_PE_TbKeyboardWin); } }
        public static Icon ICO_PE_TbLanguageFonts { get { return GetScaled16by16Icon(Icons.ICO_PE_TbLanguageFonts); } }
        public static Icon ICO_PE_TbLayoutHeight { get { return GetScaled16by16Icon(Icons.ICO_PE_TbLayoutHeight); } }
        public static Icon ICO_PE_TbLayoutWidth { get { return GetScaled16by16Icon(Icons.ICO_PE_TbLayoutWidth); } }
        public static Icon ICO_PE_TbLibraryClose { get { return GetScaled16by16Icon(Icons.ICO_PE_TbLibraryClose); } }
        public static Icon ICO_PE_TbLibraryOpen { get { return GetScaled16by16Icon(Icons.ICO_PE_TbLibraryOpen); } }
        public static Icon ICO_PE_TbLineStepInto { get { return GetScaled16by16Icon(Icons.ICO_PE_TbLineStepInto); } }
        public static Icon ICO_PE_TbLineStepNext { get { return GetScaled16by16Icon(Icons.ICO_PE_TbLineStepNext); } }
        public static Icon ICO_PE_TbLineStepNextActivate { get { return GetScaled16by16Icon(Icons.ICO_PE_TbLineStepNextActivate); } }
        public static Icon ICO_PE_TbLineStepOut { get { return GetScaled16by16Icon(Icons.ICO_PE_TbLineStepOut); } }
        public static Icon ICO_PE_TbLineStepOver { get { return GetScaled16by16Icon(Icons.ICO_PE_TbLineStepOver); } }
        public static Icon ICO_PE_TbListObjectOpen { get { return GetScaled16by16Icon(Icons.ICO_PE_TbListObjectOpen); } }
        public static Icon ICO_PE_TbLogOut { get { return GetScaled16by16Icon(Icons.ICO_PE_TbLogOut); } }
        public static Icon ICO_PE_TbMarkForCheckIn { get { return GetScaled16by16Icon(Icons.ICO_PE_TbMarkForCheckIn); } }
        public static Icon ICO_PE_TbModeDefault { get { return GetScaled16by16Icon(Icons.ICO_PE_TbModeDefault); } }
        public static Icon ICO_PE_TbModePanning { get { return GetScaled16by16Icon(Icons.ICO_PE_TbModePanning); } }
        public static Icon ICO_PE_TbModeStamp { get { return GetScaled16by16Icon(Icons.ICO_PE_TbModeStamp); } }
        public static Icon ICO_PE_TbMonitor { get { return GetScaled16by16Icon(Icons.ICO_PE_TbMonitor); } }
        public static Icon ICO_PE_TbMonitor_online { get { return GetScaled16by16Icon(Icons.ICO_PE_TbMonitor_online); } }
        public static Icon ICO_PE_TbMonitorOnce { get { return GetScaled16by16Icon(Icons.ICO_PE_TbMonitorOnce); } }
        public static Icon ICO_PE_TbNetworksCloseAll { get { return GetScaled16by16Icon(Icons.ICO_PE_TbNetworksCloseAll); } }
        public static Icon ICO_PE_TbNetworksComments { get { return GetScaled16by16Icon(Icons.ICO_PE_TbNetworksComments); } }
        public static Icon ICO_PE_TbNetworksOpenAll { get { return GetScaled16by16Icon(Icons.ICO_PE_TbNetworksOpenAll); } }
        public static Icon ICO_PE_TbOpenWorkspace { get { return GetScaled16by16Icon(Icons.ICO_PE_TbOpenWorkspace); } }
        public static Icon ICO_PE_TbOverview { get { return GetScaled16by16Icon(Icons.ICO_PE_TbOverview); } }
        public static Icon ICO_PE_TbOverviewActivateLeft { get { return GetScaled16by16Icon(Icons.ICO_PE_TbOverviewActivateLeft); } }
        public static Icon ICO_PE_TbOverviewActivateRight { get { return GetScaled16by16Icon(Icons.ICO_PE_TbOverviewActivateRight); } }
        public static Icon ICO_PE_TbOverviewSplit { get { return GetScaled16by16Icon(Icons.ICO_PE_TbOverviewSplit); } }
        public static Icon ICO_PE_TbPageDown { get { return GetScaled16by16Icon(Icons.ICO_PE_TbPageDown); } }
        public static Icon ICO_PE_TbPageGotoFirst { get { return GetScaled16by16Icon(Icons.ICO_PE_TbPageGotoFirst); } }
        public static Icon ICO_PE_TbPageGotoLast { get { return GetScaled16by16Icon(Icons.ICO_PE_TbPageGotoLast); } }
        public static Icon ICO_PE_TbPageModeContinueSet { get { return GetScaled16by16Icon(Icons.ICO_PE_TbPageModeContinueSet); } }
        public static Icon ICO_PE_TbPageModeSingleSet { get { return GetScaled16by16Icon(Icons.ICO_PE_TbPageModeSingleSet); } }
        public static Icon ICO_PE_TbPageUp { get { return GetScaled16by16Icon(Icons.ICO_PE_TbPageUp); } }
        public static Icon ICO_PE_TbPrintPreview { get { return GetScaled16by16Icon(Icons.ICO_PE_TbPrintPreview); } }
        public static Icon ICO_PE_TbRefresh { get { return GetScaled16by16Icon(Icons.ICO_PE_TbRefresh); } }
        public static Icon ICO_PE_TbRefText { get { return GetScaled16by16Icon(Icons.ICO_PE_TbRefText); } }
        public static Icon ICO_PE_TbRowChildLastAdd { get { return GetScaled16by16Icon(Icons.ICO_PE_TbRowChildLastAdd); } }
        public static Icon ICO_PE_TbRowInsert { get { return GetScaled16by16Icon(Icons.ICO_PE_TbRowInsert); } }
        public static Icon ICO_PE_TbRulersShow { get { return GetScaled16by16Icon(Icons.ICO_PE_TbRulersShow); } }
        public static Icon ICO_PE_TbSearchDown { get { return GetScaled16by16Icon(Icons.ICO_PE_TbSearchDown); } }
        public static Icon ICO_PE_TbSearchUp { get { return GetScaled16by16Icon(Icons.ICO_PE_TbSearchUp); } }
        public static Icon ICO_PE_TbSessionStore { get { return GetScaled16by16Icon(Icons.ICO_PE_TbSessionStore); } }
        public static Icon ICO_PE_TbShapeAdd { get { return GetScaled16by16Icon(Icons.ICO_PE_TbShapeAdd); } }
        public static Icon ICO_PE_TbShowSubordinateContent { get { return GetScaled16by16Icon(Icons.ICO_PE_TbShowSubordinateContent); } }
        public static Icon ICO_PE_TbSynchronizeScrolling { get { return GetScaled16by16Icon(Icons.ICO_PE_TbSynchronizeScrolling); } }
        public static Icon ICO_PE_TbSyncTreeContent { get { return GetScaled16by16Icon(Icons.ICO_PE_TbSyncTreeContent); } }
        public static Icon ICO_PE_TbTextfieldFix { get { return GetScaled16by16Icon(Icons.ICO_PE_TbTextfieldFix); } }
        public static Icon ICO_PE_TbTextfieldFree { get { return GetScaled16by16Icon(Icons.ICO_PE_TbTextfieldFree); } }
        public static Icon ICO_PE_TbTreeView { get { return GetScaled16by16Icon(Icons.ICO_PE_TbTreeView); } }
        public static Icon ICO_PE_TbUnMarkForCheckIn { get { return GetScaled16by16Icon(Icons.ICO_PE_TbUnMarkForCheckIn); } }
        public static Icon ICO_PE_TbUp1Level { get { return GetScaled16by16Icon(Icons.ICO_PE_TbUp1Level); } }
        public static Icon ICO_PE_TbUpdateLocalSession { get { return GetScaled16by16Icon(Icons.ICO_PE_TbUpdateLocalSession); } }
        public static Icon ICO_PE_TbUpdateProxy { get { return GetScaled16by16Icon(Icons.ICO_PE_TbUpdateProxy); } }
        public static Icon ICO_PE_TbViewList { get { return GetScaled16by16Icon(Icons.ICO_PE_TbViewList); } }
        public static Icon ICO_PE_TbViewOptions { get { return GetScaled16by16Icon(Icons.ICO_PE_TbViewOptions); } }
        public static Icon ICO_PE_TbViewShow { get { return GetScaled16by16Icon(Icons.ICO_PE_TbViewShow); } }
        public static Icon ICO_PE_TbViewThumbnails { get { return GetScaled16by16Icon(Icons.ICO_PE_TbViewThumbnails); } }
        public static Icon ICO_PE_TbZoom100 { get { return GetScaled16by16Icon(Icons.ICO_PE_TbZoom100); } }
        public static Icon ICO_PE_TbZoomDynamic { get { return GetScaled16by16Icon(Icons.ICO_PE_TbZoomDynamic); } }
        public static Icon ICO_PE_TbZoomFitContent { get { return GetScaled16by16Icon(Icons.ICO_PE_TbZoomFitContent); } }
        public static Icon ICO_PE_TbZoomFitHeight { get { return GetScaled16by16Icon(Icons.ICO_PE_TbZoomFitHeight); } }
        public static Icon ICO_PE_TbZoomFitWidth { get { return GetScaled16by16Icon(Icons.ICO_PE_TbZoomFitWidth); } }
        public static Icon ICO_PE_TbZoomIn { get { return GetScaled16by16Icon(Icons.ICO_PE_TbZoomIn); } }
        public static Icon ICO_PE_TbZoomInHorizontal { get { return GetScaled16by16Icon(Icons.ICO_PE_TbZoomInHorizontal); } }
        public static Icon ICO_PE_TbZoomInVertical { get { return GetScaled16by16Icon(Icons.ICO_PE_TbZoomInVertical); } }
        public static Icon ICO_PE_TbZoomOut { get { return GetScaled16by16Icon(Icons.ICO_PE_TbZoomOut); } }
        public static Icon ICO_PE_TbZoomOutHorizontal { get { return GetScaled16by16Icon(Icons.ICO_PE_TbZoomOutHorizontal); } }
        public static Icon ICO_PE_TbZoomOutVertical { get { return GetScaled16by16Icon(Icons.ICO_PE_TbZoomOutVertical); } }
        public static Icon ICO_PE_TbZoomSelection { get { return GetScaled16by16Icon(Icons.ICO_PE_TbZoomSelection); } }
        public static Icon ICO_PE_TbZOrderDownmost { get { return GetScaled16by16Icon(Icons.ICO_PE_TbZOrderDownmost); } }
        public static Icon ICO_PE_TbZOrderOneDown { get { return GetScaled16by16Icon(Icons.ICO_PE_TbZOrderOneDown); } }
        public static Icon ICO_PE_TbZOrderOneUp { get { return GetScaled16by16Icon(Icons.ICO_PE_TbZOrderOneUp); } }
        public static Icon ICO_PE_TbZOrderTopmost { get { return GetScaled16by16Icon(Icons.ICO_PE_TbZOrderTopmost); } }
        public static Icon ICO_PE_TcLibGlobalClose { get { return GetScaled16by16Icon(Icons.ICO_PE_TcLibGlobalClose); } }
        public static Icon ICO_PE_TcLibGlobalCreate { get { return GetScaled16by16Icon(Icons.ICO_PE_TcLibGlobalCreate); } }
        public static Icon ICO_PE_TcLibGlobalDelete { get { return GetScaled16by16Icon(Icons.ICO_PE_TcLibGlobalDelete); } }
        public static Icon ICO_PE_TcLibGlobalOpen { get { return GetScaled16by16Icon(Icons.ICO_PE_TcLibGlobalOpen); } }
        public static Icon ICO_PE_TcLibGlobalSave { get { return GetScaled16by16Icon(Icons.ICO_PE_TcLibGlobalSave); } }
        public static Icon ICO_PE_TextListEditingLang { get { return GetScaled16by16Icon(Icons.ICO_PE_TextListEditingLang); } }
        public static Icon ICO_PE_TextListGrouping { get { return GetScaled16by16Icon(Icons.ICO_PE_TextListGrouping); } }
        public static Icon ICO_PE_TextListHideEmpty { get { return GetScaled16by16Icon(Icons.ICO_PE_TextListHideEmpty); } }
        /// <summary>
        /// This getter is scaled through the same path as the visible icons, so it comes back at
        /// the shared device size like any other.
        /// </summary>
        public static Icon ICO_PE_transparent { get { return GetScaled16by16Icon(Icons.ICO_PE_transparent); } }
        public static Icon ICO_PE_Tree { get { return GetScaled16by16Icon(Icons.ICO_PE_Tree); } }
        public static Icon ICO_PE_Tree_StepWarning { get { return GetScaled16by16Icon(Icons.ICO_PE_Tree_StepWarning); } }
        public static Icon ICO_PE_UiLanguage { get { return GetScaled16by16Icon(Icons.ICO_PE_UiLanguage); } }
        public static Icon ICO_PE_UndoAuto { get { return GetScaled16by16Icon(Icons.ICO_PE_UndoAuto); } }
        public static Icon ICO_PE_UndoEditor { get { return GetScaled16by16Icon(Icons.ICO_PE_UndoEditor); } }
        public static Icon ICO_PE_UndoSpecial { get { return GetScaled16by16Icon(Icons.ICO_PE_UndoSpecial); } }
        public static Icon ICO_PE_UngroupWindowSwitcher { get { return GetScaled16by16Icon(Icons.ICO_PE_UngroupWindowSwitcher); } }
        public static Icon ICO_PE_UnknownHMIObject { get { return GetScaled16by16Icon(Icons.ICO_PE_UnknownHMIObject); } }
        public static Icon ICO_PE_UserRights { get { return GetScaled16by16Icon(Icons.ICO_PE_UserRights); } }
        public static Icon ICO_PE_Visibility { get { return GetScaled16by16Icon(Icons.ICO_PE_Visibility); } }
        public static Icon ICO_PE_WinCCRT { get { return GetScaled16by16Icon(Icons.ICO_PE_WinCCRT); } }
        /// <summary>
        /// The Wizard getters cover arrow, step and substep appearances, including MouseOver
        /// variants. As with the other families, the caller selects the getter for the current
        /// appearance.
        /// </summary>
        public static Icon ICO_PE_Wizard_ArrowDown_Disabled { get { return GetScaled16by16Icon(Icons.ICO_PE_Wizard_ArrowDown_Disabled); } }
        public static Icon ICO_PE_Wizard_ArrowDown_Enabled { get { return GetScaled16by16Icon(Icons.ICO_PE_Wizard_ArrowDown_Enabled); } }
        public static Icon ICO_PE_Wizard_ArrowRight_Disabled { get { return GetScaled16by16Icon(Icons.ICO_PE_Wizard_ArrowRight_Disabled); } }
        public static Icon ICO_PE_Wizard_ArrowRight_Enabled { get { return GetScaled16by16Icon(Icons.ICO_PE_Wizard_ArrowRight_Enabled); } }
        public static Icon ICO_PE_Wizard_StepActive { get { return GetScaled16by16Icon(Icons.ICO_PE_Wizard_StepActive); } }
        public static Icon ICO_PE_Wizard_StepActive_MouseOver { get { return GetScaled16by16Icon(Icons.ICO_PE_Wizard_StepActive_MouseOver); } }
        public static Icon ICO_PE_Wizard_StepChecked { get { return GetScaled16by16Icon(Icons.ICO_PE_Wizard_StepChecked); } }
        public static Icon ICO_PE_Wizard_StepChecked_MouseOver { get { return GetScaled16by16Icon(Icons.ICO_PE_Wizard_StepChecked_MouseOver); } }
        public static Icon ICO_PE_Wizard_StepInactive { get { return GetScaled16by16Icon(Icons.ICO_PE_Wizard_StepInactive); } }
        public static Icon ICO_PE_Wizard_StepSelected { get { return GetScaled16by16Icon(Icons.ICO_PE_Wizard_StepSelected); } }
        public static Icon ICO_PE_Wizard_SubstepActive { get { return GetScaled16by16Icon(Icons.ICO_PE_Wizard_SubstepActive); } }
        public static Icon ICO_PE_Wizard_SubstepActive_MouseOver { get { return GetScaled16by16Icon(Icons.ICO_PE_Wizard_SubstepActive_MouseOver); } }
        public static Icon ICO_PE_Wizard_SubstepChecked { get { return GetScaled16by16Icon(Icons.ICO_PE_Wizard_SubstepChecked); } }
        public static Icon ICO_PE_Wizard_SubstepChecked_MouseOver { get { return GetScaled16by16Icon(Icons.ICO_PE_Wizard_SubstepChecked_MouseOver); } }
        public static Icon ICO_PE_Wizard_SubstepInactive { get { return GetScaled16by16Icon(Icons.ICO_PE_Wizard_SubstepInactive); } }
        public static Icon ICO_PE_Wizard_SubstepSelected { get { return GetScaled16by16Icon(Icons.ICO_PE_Wizard_SubstepSelected); } }
        public static Icon ICO_PE_WmAlwaysOnTop { get { return GetScaled16by16Icon(Icons.ICO_PE_WmAlwaysOnTop); } }
        /// <summary>
        /// The plain window close getter has no case in the string-keyed overload. Only
        /// ICO_PE_WmCloseDark, the next getter, is cached by name.
        /// </summary>
        public static Icon ICO_PE_WmClose { get { return GetScaled16by16Icon(Icons.ICO_PE_WmClose); } }
        /// <summary>
        /// This has the same source as the cached "ICO_PE_WmCloseDark" entry. The entry scales
        /// once, while this getter rescales on every read.
        /// </summary>
        public static Icon ICO_PE_WmCloseDark { get { return GetScaled16by16Icon(Icons.ICO_PE_WmCloseDark); } }
        public static Icon ICO_PE_WmCompactmode { get { return GetScaled16by16Icon(Icons.ICO_PE_WmCompactmode); } }
        public static Icon ICO_PE_WmDock { get { return GetScaled16by16Icon(Icons.ICO_PE_WmDock); } }
        /// <summary>
        /// The property name with its underscore is exactly the key the string-keyed overload
        /// expects for this icon.
        /// </summary>
        public static Icon ICO_PE_WmDock_Dark { get { return GetScaled16by16Icon(Icons.ICO_PE_WmDock_Dark); } }
        public static Icon ICO_PE_WmFloat { get { return GetScaled16by16Icon(Icons.ICO_PE_WmFloat); } }
        public static Icon ICO_PE_WmFloatDark { get { return GetScaled16by16Icon(Icons.ICO_PE_WmFloatDark); } }
        public static Icon ICO_PE_WmFullmode { get { return GetScaled16by16Icon(Icons.ICO_PE_WmFullmode); } }
        public static Icon ICO_PE_WmHelp { get { return GetScaled16by16Icon(Icons.ICO_PE_WmHelp); } }
        /// <summary>
        /// Among the Dark window getters, this is the one whose name has no case in the
        /// string-keyed overload. Close, dock, float, maximize, minimize and optimize Dark names
        /// are all cached; "ICO_PE_WmHelpDark" returns null there.
        /// </summary>
        public static Icon ICO_PE_WmHelpDark { get { return GetScaled16by16Icon(Icons.ICO_PE_WmHelpDark); } }
        public static Icon ICO_PE_WmMaximize { get { return GetScaled16by16Icon(Icons.ICO_PE_WmMaximize); } }
        public static Icon ICO_PE_WmMaximizeDark { get { return GetScaled16by16Icon(Icons.ICO_PE_WmMaximizeDark); } }
        public static Icon ICO_PE_WmMinimize { get { return GetScaled16by16Icon(Icons.ICO_PE_WmMinimize); } }
        public static Icon ICO_PE_WmMinimizeDark { get { return GetScaled16by16Icon(Icons.ICO_PE_WmMinimizeDark); } }
        public static Icon ICO_PE_WmOptimize { get { return GetScaled16by16Icon(Icons.ICO_PE_WmOptimize); } }
        public static Icon ICO_PE_WmOptimizeDark { get { return GetScaled16by16Icon(Icons.ICO_PE_WmOptimizeDark); } }
        /// <summary>
        /// Pinned and unpinned, here and below, are among the few non-Dark names that the
        /// string-keyed overload caches. Reading these properties still rescales each time.
        /// </summary>
        public static Icon ICO_PE_WmPinned { get { return GetScaled16by16Icon(Icons.ICO_PE_WmPinned); } }
        public static Icon ICO_PE_WmPrint { get { return GetScaled16by16Icon(Icons.ICO_PE_WmPrint); } }
        public static Icon ICO_PE_WmSave { get { return GetScaled16by16Icon(Icons.ICO_PE_WmSave); } }
        public static Icon ICO_PE_WmUnpinned { get { return GetScaled16by16Icon(Icons.ICO_PE_WmUnpinned); } }
        public static Icon ICO_PE_ZoneEditor { get { return GetScaled16by16Icon(Icons.ICO_PE_ZoneEditor); } }
        public static Icon ICO_PE_ZoomInCommand { get { return GetScaled16by16Icon(Icons.ICO_PE_ZoomInCommand); } }
        /// <summary>
        /// The zoom-in and zoom-out command button getters supply one icon per button appearance:
        /// normal, disabled, pressed and hovered. The caller maps the button state to the getter.
        /// </summary>
        public static Icon ICO_PE_ZoomInCommandButton { get { return GetScaled16by16Icon(Icons.ICO_PE_ZoomInCommandButton); } }
        public static Icon ICO_PE_ZoomInCommandButtonDisabled { get { return GetScaled16by16Icon(Icons.ICO_PE_ZoomInCommandButtonDisabled); } }
        public static Icon ICO_PE_ZoomInCommandButtonDown { get { return GetScaled16by16Icon(Icons.ICO_PE_ZoomInCommandButtonDown); } }
        public static Icon ICO_PE_ZoomInCommandButtonHover { get { return GetScaled16by16Icon(Icons.ICO_PE_ZoomInCommandButtonHover); } }
        public static Icon ICO_PE_ZoomOutCommand { get { return GetScaled16by16Icon(Icons.ICO_PE_ZoomOutCommand); } }
        public static Icon ICO_PE_ZoomOutCommandButton { get { return GetScaled16by16Icon(Icons.ICO_PE_ZoomOutCommandButton); } }
        public static Icon ICO_PE_ZoomOutCommandButtonDisabled { get { return GetScaled16by16Icon(Icons.ICO_PE_ZoomOutCommandButtonDisabled); } }
        public static Icon ICO_PE_ZoomOutCommandButtonDown { get { return GetScaled16by16Icon(Icons.ICO_PE_ZoomOutCommandButtonDown); } }
        /// <summary>
        /// To expose another icon, add a member to Icons and a getter here that calls the 16-by-16
        /// or 27-by-16 helper. Add a case to the string-keyed overload only if the icon should also
        /// be cached under its property name.
        /// </summary>
        public static Icon ICO_PE_ZoomOutCommandButtonHover { get { return GetScaled16by16Icon(Icons.ICO_PE_ZoomOutCommandButtonHover); } }
    }
}
