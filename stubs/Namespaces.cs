// Stand-in for the namespaces of add-ons that src/ imports but uses nothing from (bitmap fonts, screenshot creator).
namespace UnityBitmapFont { }
namespace DarkArtsStudios.ScreenshotCreator.Runtime { }
