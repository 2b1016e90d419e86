// Lets part 001 override the internal members of the host stand-ins (MetaXmlResolver), as the host assemblies allow it.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Siemens.Automation.Basics")]
