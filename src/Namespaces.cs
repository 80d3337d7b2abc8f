// Namespaces that some files name in a using but take nothing from; declaring them lets those files compile.
namespace RTS { }
namespace Data { }
namespace Dradetec { }
namespace ProtocolObject { }
namespace P31RestKit { }
