/*
 * Carries a native pointer as an opaque value that other code passes back to native calls via
 * getCPtr.
 */
namespace RakNet {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_DataStructures__ListT_RakNet__UDPProxyClient__ServerWithPing_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_DataStructures__ListT_RakNet__UDPProxyClient__ServerWithPing_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_DataStructures__ListT_RakNet__UDPProxyClient__ServerWithPing_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_DataStructures__ListT_RakNet__UDPProxyClient__ServerWithPing_t obj) {
    // Returns a zero handle for null, otherwise the stored handle unchanged, so callers need no
    // null check of their own.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
