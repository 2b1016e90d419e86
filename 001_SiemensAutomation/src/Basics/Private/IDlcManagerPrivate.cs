/*
 * Private DLC manager operations that load a DLC from its meta info, directly or through a Try
 * form, or fetch a cached one.
 */
namespace Siemens.Automation.Basics.Private
{
    internal interface IDlcManagerPrivate
    {
        IDlc LocalLoad(IDlcMetaInfo dlcMetaInfo);
        bool TryLocalLoad(IDlcMetaInfo dlcMetaInfo, out IDlc dlc);
        bool TryGetCached(IDlcMetaInfo dlcMetaInfo, out IDlc dlc);
    }
}
