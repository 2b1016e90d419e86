// The HMI part's tests reach its internal start types (service configuration, context configuration).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Siemens.Welrator.Hmi.Tests")]
