/*
 * Opaque holder for a native pointer, with no behaviour beyond handing the pointer back for native
 * calls.
 */
namespace RakNet {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_DataStructures__ListT_RakNet__UDPProxyCoordinator__ServerWithPing_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_DataStructures__ListT_RakNet__UDPProxyCoordinator__ServerWithPing_t(IntPtr cPtr, bool futureUse) {
    // Recording this wrapper as the handle's owner keeps it reachable during native calls that use
    // it.
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_DataStructures__ListT_RakNet__UDPProxyCoordinator__ServerWithPing_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_DataStructures__ListT_RakNet__UDPProxyCoordinator__ServerWithPing_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
