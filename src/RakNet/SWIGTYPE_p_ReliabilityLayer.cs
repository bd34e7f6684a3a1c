/*
 * Opaque wrapper for a native pointer that is only passed back to native code.
 */
namespace RakNet {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_ReliabilityLayer {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_ReliabilityLayer(IntPtr cPtr, bool futureUse) {
    // Owning the handle keeps this wrapper alive while native calls use the pointer.
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_ReliabilityLayer() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_ReliabilityLayer obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
