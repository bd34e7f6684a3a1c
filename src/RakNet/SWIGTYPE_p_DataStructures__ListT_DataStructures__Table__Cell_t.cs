/*
 * Keeps a raw native address inside a HandleRef with no members to inspect it, so it serves only
 * as a token passed between interop calls.
 */
namespace RakNet {
using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__Cell_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__Cell_t(IntPtr cPtr, bool futureUse) {
    // Passing this as the wrapper keeps the object reachable while a call is using the handle.
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__Cell_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__Cell_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
}
