// Namespaces that files import while using nothing from them.
namespace kspCSLib { }
namespace kspDLLLib { }
namespace kspMultiKeyDictionary { }
namespace kTools.TextToSpeech { }
namespace GUIHierarchy { }
