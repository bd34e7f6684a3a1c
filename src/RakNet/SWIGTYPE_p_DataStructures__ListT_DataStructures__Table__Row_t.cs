/*
 * Opaque holder of one native address, stored in a HandleRef at construction and read back only
 * through getCPtr.
 */
namespace RakNet {
using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__Row_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__Row_t(IntPtr cPtr, bool futureUse) {
    // The HandleRef names this wrapper, so it stays reachable during any call that receives the
    // handle.
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__Row_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__Row_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
}
