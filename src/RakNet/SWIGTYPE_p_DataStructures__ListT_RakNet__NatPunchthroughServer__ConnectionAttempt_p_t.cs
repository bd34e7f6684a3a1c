/*
 * Keeps a native pointer in an opaque wrapper whose only use is being passed back into native code
 * through getCPtr.
 */
namespace RakNet {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_DataStructures__ListT_RakNet__NatPunchthroughServer__ConnectionAttempt_p_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_DataStructures__ListT_RakNet__NatPunchthroughServer__ConnectionAttempt_p_t(IntPtr cPtr, bool futureUse) {
    // HandleRef ties the pointer to this wrapper, keeping the wrapper alive while a native call
    // uses it.
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_DataStructures__ListT_RakNet__NatPunchthroughServer__ConnectionAttempt_p_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_DataStructures__ListT_RakNet__NatPunchthroughServer__ConnectionAttempt_p_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
