/*
 * Holds a native pointer opaquely so it can be returned to native calls through getCPtr.
 */
namespace RakNet {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_RakNetSocket2 {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_RakNetSocket2(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_RakNetSocket2() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_RakNetSocket2 obj) {
    // A null argument yields a zero-pointer handle.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
