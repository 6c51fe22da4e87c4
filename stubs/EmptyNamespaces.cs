// Stand-in for the namespaces that the code imports but uses no type from (TouchScript, Full Inspector, PlayMaker,
// the developer's own libraries and others): namespaces only.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// ---------------- TouchScript (Interactive Lab) - only namespaces are imported ----------------
namespace TouchScript.Gestures { internal class __NamespaceOnly { } }
namespace TouchScript.Hit { internal class __NamespaceOnly { } }
namespace TouchScript.Layers { internal class __NamespaceOnly { } }

// ---- namespace-only imports (no type from them is used) ----
namespace FullInspector { internal class __NamespaceOnly { } }
namespace HutongGames.PlayMaker { internal class __NamespaceOnly { } }
namespace VoxelBusters.NativePlugins { internal class __NamespaceOnly { } }
namespace SoomlaWorld { internal class __NamespaceOnly { } }

// ---- developer namespaces imported but with no type used ----
namespace GT.Utils { internal class __NamespaceOnly { } }
namespace GT.Threading { internal class __NamespaceOnly { } }
namespace GT.Net { internal class __NamespaceOnly { } }
namespace TcpClientImplementation { internal class __NamespaceOnly { } }
namespace TcpClientImplementation.ClientStates { internal class __NamespaceOnly { } }

namespace FunctionLib_DataStruct { internal class __NamespaceOnly { } }
namespace Group.Tool.ObjectPool { internal class __NamespaceOnly { } }
namespace LibraryExtension.Com.Telvatro.Tween { internal class __NamespaceOnly { } }

namespace SimpleJSON { internal class __NamespaceOnly { } }
