// Anti-Cheat Toolkit stand-in: the namespaces src/ imports without using anything from them.
namespace CodeStage.AntiCheat.Detectors { }
