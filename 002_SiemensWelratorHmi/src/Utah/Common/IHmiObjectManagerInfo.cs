using System;

using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common
{
    /// <summary>
    /// What a manager of HMI objects knows about its type: the host types it stores its objects
    /// in, the proxies it uses, naming and child rules.
    /// </summary>
    public interface IHmiObjectManagerInfo
    {
        Type HmiType { get; }

        IContext Context { get; set; }

        IObjectTypeInfo PeObjectTypeInfo { get; }

        IObjectTypeInfo PeCreationObjectTypeInfo { get; }

        ProxyTypes ProxyType { get; set; }

        bool AllowDuplicateNames { get; set; }

        string AttributeMapping { get; set; }

        string ChildTypes { get; set; }

        string DefaultChildTypes { get; set; }

        ConflictResolution ConflictResolution { get; set; }

        bool HasInstanceFilter { get; set; }

        bool MoveByCopyDelete { get; set; }

        string NameScope { get; set; }

        string ParentNotificationConstraints { get; set; }

        IObjectTypeInfo[] GetAdditionalPeObjectTypeInfos();
    }
}
