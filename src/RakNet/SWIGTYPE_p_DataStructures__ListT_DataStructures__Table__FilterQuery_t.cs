/*
 * Wraps a native pointer without exposing or releasing what it points to; getCPtr yields the
 * handle for interop calls.
 */
namespace RakNet {
using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__FilterQuery_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__FilterQuery_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__FilterQuery_t() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__FilterQuery_t obj) {
    // Null input gives a zero handle with no wrapper, so callers can pass a missing object without
    // checking first.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
}
