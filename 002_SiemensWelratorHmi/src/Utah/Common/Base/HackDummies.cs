using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using System.Windows.Forms;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.Multiuser.Workflow;
using Siemens.Automation.DomainServices.StructureProvider;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Hack object which is used to create access to protected construtors and methods
    /// </summary>
    public class NoRequiresTransactionUiAdapter : UITypeAdapter
    {
        /// <summary>
        /// This adapter is built with a null base argument and serves only to override
        /// RequiresTransaction.
        /// </summary>
        public NoRequiresTransactionUiAdapter() 
            : base(null)
        {
        }

        /// <summary>
        /// Get value if transaction is required
        /// </summary>
        public override bool RequiresTransaction
        {
            get
            {
                // Returning false lets edits through this adapter run without opening a
                // transaction.
                return false;
            }
        }
    }

    /// <summary>
    /// Helper class to verify if a given feature is enabled or not
    /// </summary>
    public static class FeatureToggleHelper
    {
        /// <summary>
        /// Returns true if feature SVG Support is enabled
        /// </summary>
        /// <returns>True if feature SVG Support is enabled, Otherwise false</returns>
        public static bool IsSvgFeatureEnabled()
        {
            // The answer is read from the current feature set on each call, so it is never cached
            // here.
            return Siemens.Automation.Features.FeatureSet.Current.IsEnabled(s_SvgSupport);
        }

        /// <summary>
        /// The feature key must match the registered toggle name exactly.
        /// </summary>
        private static readonly string s_SvgSupport = "Hmi-Globalization-Image-Supports-Svg";
    }

    /// <summary>
    /// Attribute, to identify Class which should also be used, when diasabling "Display original language name" 
    /// </summary>
    public class NoLocalizedDisplayNameAttribute : Attribute
    {
        public NoLocalizedDisplayNameAttribute() { }
    }

    /// <summary>
    /// This holds the arguments of one copy hook call, tagged with ActiveHookTypes.Copy.
    /// </summary>
    public class ActiveCopyHookData : ActiveHookData
    {
        internal ActiveCopyHookData(ICoreObject sourceObject, ICoreObject targetObject, ICopyContext copyContext) 
            : base(ActiveHookTypes.Copy)
        {             
            SourceObject = sourceObject;
            TargetObject = targetObject;
            CopyContext = copyContext;
        }
        public ICopyContext CopyContext { get; private set; }
        public ICoreObject SourceObject { get; private set; }
        public ICoreObject TargetObject { get; private set; }
    }

    public class ActiveHookData
    {
        internal ActiveHookData(ActiveHookTypes activeHookType)
        {
            ActiveHookType = activeHookType;
        }
        /// <summary>
        /// Get/Set Type of Active Hook
        /// </summary>
        public ActiveHookTypes ActiveHookType { get; private set; }        
    }
    /// <summary>
    /// Transaction command return value with changed object
    /// </summary>
    public class TransactionCommandReturnValueWithChangedObjects
    {
        /// <summary>
        /// UndoUnitDescription
        /// </summary>
        public MultiLanguageString UndoUnitDescription { get; private set; }
        /// <summary>
        /// ListOfObjects
        /// </summary>
        public List<Object> ListOfChangedObject { get; private set; }
        public TransactionCommandReturnValueWithChangedObjects(MultiLanguageString undoUnitDescription, List<Object> listOfChangedObjects )
        {
            UndoUnitDescription = undoUnitDescription;
            // A null list becomes an empty one, so ListOfChangedObject is never null.
            if (null != listOfChangedObjects)
            {
                ListOfChangedObject = listOfChangedObjects;
            }
            else
            {
                ListOfChangedObject = new List<Object>();
            }
        }                
    }


}
