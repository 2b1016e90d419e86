using System;
using System.Collections.Generic;

using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Automation.FrameApplication.ObjectPicker;
using Siemens.Welrator.Hmi.Utah.Common.Services.ApplicableTypes;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// What may be chosen for properties of HMI objects: browsing infos of the types, the handle type
    /// converter plug-ins, and the object picker contexts and layouts of the session.
    /// </summary>
    public interface IApplicableTypesService
    {
        IList<LayoutState> SessionMemoryInfo { get; }

        IObjectBrowsingInfo GetBrowsingInfo(string typeName);

        IHmiObjectHandleTypeConverterPlugin GetTypeConverterPlugin(string keyTypeName);

        IEnumerable<IHmiObjectHandleTypeConverterPlugin> GetTypeConverterPlugins(string browsingTypeFullName);

        void AddObjectPickerContext(ObjectId deviceID, Type propertyTypeName, string subType, IObjectPickerContext opContext);

        IObjectPickerContext GetObjectPickerContext(ObjectId deviceID, Type propertyTypeName, string subType);
    }
}
