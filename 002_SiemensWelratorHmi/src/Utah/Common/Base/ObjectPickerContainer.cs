/*
 * Flag sets for the object picker: extra root objects to offer, and options that hide parts of the
 * picker, choose its root or restrict types; members combine bitwise.
 */
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	[Flags]
	public enum ObjectPickerAdditionalRootObjects
	{
		None = 0,
		PLCDevice = 1,
		HMIDevice = 2,
        CommonData = 4,
        CustomData = 8
        
	}


	[Flags]
	public enum ObjectPickerInfo
	{
		None = 0,
		NoContextMenu = 1,
        NoNewButton = 1 << 1 ,
		NoDefaultItem = 1 << 2,
		NoTree = 1 << 3,
		NoTreeNoPath = 1 << 4,
		NoPLC = 1 << 5,
		NoHierarchyBrowsing = 1 << 6,
		UseParentAsRoot = 1 << 7,
		UseContainerAsRoot = 1 << 8,

        EnableCommonData = 0x2C00,
        HmiAll = 1 << 9,
		EditOn = 1 << 10,
		UseContainerUDT = 1 << 11,
        LibraryTypesOnly = 0x1600
	}
}
