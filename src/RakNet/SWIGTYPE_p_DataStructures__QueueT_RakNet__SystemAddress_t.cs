/*
 * Opaque wrapper for a native pointer, used only to pass that pointer back into native calls.
 */
namespace RakNet {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_DataStructures__QueueT_RakNet__SystemAddress_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_DataStructures__QueueT_RakNet__SystemAddress_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_DataStructures__QueueT_RakNet__SystemAddress_t() {
    // Produces a wrapper holding a zero pointer and no owner object.
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_DataStructures__QueueT_RakNet__SystemAddress_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
