/*
 * Holds an opaque native pointer that can only be handed back to native code. getCPtr is the only
 * way to read it, and nothing here reads or frees the memory it points to.
 */
namespace RakNet {
using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__Cell_p_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__Cell_p_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__Cell_p_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__Cell_p_t obj) {
    // A null wrapper becomes a zero pointer with no owner object, so callers need no null check.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
}
