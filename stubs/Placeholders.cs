// Stand-in for the maker's libraries whose namespaces the program only imports (RaltaLia.Settings, .DataDefinitions, .Devices, .Constants, .GarmeTec.LVAcqEms, .GarmeTec.GarmeTecAcq): each namespace must exist for the using directives.
namespace RaltaLia.Settings { internal class UsingTarget { } }
namespace RaltaLia.DataDefinitions { internal class UsingTarget { } }
namespace RaltaLia.Devices { internal class UsingTarget { } }
namespace RaltaLia.Constants { internal class UsingTarget { } }
namespace RaltaLia.GarmeTec.LVAcqEms { internal class UsingTarget { } }
namespace RaltaLia.GarmeTec.GarmeTecAcq { internal class UsingTarget { } }
