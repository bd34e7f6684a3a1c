/*
 * Opaque wrapper around a native pointer; it exposes no operations and exists to carry the pointer
 * between native calls.
 */
namespace RakNet {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_DataStructures__ListT_RakNet__Router2__ConnectionRequestSystem_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_DataStructures__ListT_RakNet__Router2__ConnectionRequestSystem_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_DataStructures__ListT_RakNet__Router2__ConnectionRequestSystem_t() {
    // Instances made this way hold a zero pointer with no owner object.
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_DataStructures__ListT_RakNet__Router2__ConnectionRequestSystem_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
