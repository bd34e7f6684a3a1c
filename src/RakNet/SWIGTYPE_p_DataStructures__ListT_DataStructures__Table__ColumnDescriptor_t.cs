/*
 * Carries a native address as an opaque token. Instances come from the internal constructor, and
 * getCPtr turns them back into a HandleRef.
 */
namespace RakNet {
using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__ColumnDescriptor_t {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__ColumnDescriptor_t(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__ColumnDescriptor_t() {
    // Derived instances start empty, with no wrapper object and a zero address, which is the same
    // handle getCPtr returns for null.
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_DataStructures__ListT_DataStructures__Table__ColumnDescriptor_t obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}
}
