// Namespaces of the in-house libraries that some files name in their usings without using anything from them.
namespace AM.AudioMachine { }
namespace AM.Injection { }
namespace AM.U2D { }
namespace AM.Scene { }
namespace Game.Data { }
