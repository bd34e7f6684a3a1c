#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
#region Messages

public static class MsgHeadReflection {
    #region Descriptor
    /// <summary>
    /// Returns the same instance on every read. The static constructor finishes before the first
    /// read, so the value is never null. If that constructor throws, each access raises
    /// TypeInitializationException instead.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
        get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor below and never changed afterwards.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    static MsgHeadReflection () {
        // string.Concat joins the chunks before decoding, so only the joined text matters and the
        // chunk boundaries are arbitrary. A malformed chunk makes FromBase64String throw
        // FormatException, which fails type initialization.
        byte[] descriptorData = global::System.Convert.FromBase64String(
            string.Concat(
                "Cg5tc2dfaGVhZC5wcm90byrBDQoHTXNnSGVhZBIPCgtNU0dfSURfTlVMTBAA",
                "EhQKEE1TR19JRF9DMlNfTE9HSU4QARIUChBNU0dfSURfUzJDX0xPR0lOEAIS",
                "GQoVTVNHX0lEX0MyU19IRUFSVF9CRUFUEAMSGQoVTVNHX0lEX1MyQ19IRUFS",
                "VF9CRUFUEAQSGQoVTVNHX0lEX0MyU19VTkxPQ0tST0xFEAUSGQoVTVNHX0lE",
                "X1MyQ19VTkxPQ0tST0xFEAYSGQoVTVNHX0lEX0MyU19DSEFOR0VST0xFEAcS",
                "GQoVTVNHX0lEX1MyQ19DSEFOR0VST0xFEAgSFgoSTVNHX0lEX0MyU19HRVRJ",
                "VEVNEAkSFgoSTVNHX0lEX1MyQ19HRVRJVEVNEAoSHAoYTVNHX0lEX0MyU19V",
                "TkxPQ0tJTkdJVEVNEAsSHAoYTVNHX0lEX1MyQ19VTkxPQ0tJTkdJVEVNEAwS",
                "GwoXTVNHX0lEX0MyU19VTkxPQ0tFRElURU0QDRIbChdNU0dfSURfUzJDX1VO",
                "TE9DS0VESVRFTRAOEh8KG01TR19JRF9DMlNfVU5MT0NLRVFVSVBfU0xPVBAP",
                "Eh8KG01TR19JRF9TMkNfVU5MT0NLRVFVSVBfU0xPVBAQEhgKFE1TR19JRF9D",
                "MlNfRVFVSVBJVEVNEBESGAoUTVNHX0lEX1MyQ19FUVVJUElURU0QEhIVChFN",
                "U0dfSURfQzJTX1VTRUtFWRATEhUKEU1TR19JRF9TMkNfVVNFS0VZEBQSFQoR",
                "TVNHX0lEX0MyU19SRVZJVkUQFRIVChFNU0dfSURfUzJDX1JFVklWRRAWEhcK",
                "E01TR19JRF9DMlNfU0hPUF9CVVkQFxIXChNNU0dfSURfUzJDX1NIT1BfQlVZ",
                "EBgSGAoUTVNHX0lEX0MyU19NQUlMX1JFQUQQGRIYChRNU0dfSURfUzJDX01B",
                "SUxfUkVBRBAaEh4KGk1TR19JRF9TMkNfTk9USUZZX01BSUxfTkVXEBsSGwoX",
                "TVNHX0lEX0MyU19TRVRTSE9SVElORk8QHRIYChRNU0dfSURfQzJTX0dVSURF",
                "T1ZFUhAfEhUKEU1TR19JRF9DMlNfR0VUS2V5ECESFQoRTVNHX0lEX1MyQ19H",
                "RVRLZXkQIhIfChtNU0dfSURfQzJTX1NIT1dfTU9OU1RFUktJTEwQIxIfChtN",
                "U0dfSURfUzJDX1NIT1dfTU9OU1RFUktJTEwQJBIdChlNU0dfSURfQzJTX1JF",
                "V0FSRF9ESUFNT05EECUSHQoZTVNHX0lEX1MyQ19SRVdBUkRfRElBTU9ORBAm",
                "EiMKH01TR19JRF9DMlNfUkVXQVJEX0xFVkVMX0RJQU1PTkQQJxIjCh9NU0df",
                "SURfUzJDX1JFV0FSRF9MRVZFTF9ESUFNT05EECgSJwojTVNHX0lEX0MyU19H",
                "RVRfUkVXQVJEX0xFVkVMX0RJQU1PTkQQKRInCiNNU0dfSURfUzJDX0dFVF9S",
                "RVdBUkRfTEVWRUxfRElBTU9ORBAqEh0KGU1TR19JRF9TMkNfTk9USUZZX0RJ",
                "QU1PTkQQKxIYChRNU0dfSURfQzJTX1BMQVlFUkRJRRAtEhYKEk1TR19JRF9D",
                "MlNfQURERkxBRxAuEhYKEk1TR19JRF9TMkNfQURERkxBRxAvEhkKFU1TR19J",
                "RF9DMlNfQ1JFQVRFUk9PTRBlEhkKFU1TR19JRF9TMkNfQ1JFQVRFUk9PTRBm",
                "EhwKGE1TR19JRF9DMlNfRkFTVEVOVEVSUk9PTRBnEhgKFE1TR19JRF9DMlNf",
                "RU5URVJST09NEGkSGAoUTVNHX0lEX1MyQ19FTlRFUlJPT00QahIaChZNU0df",
                "SURfQzJTX0dFVFJPT01JTkZPEGsSGgoWTVNHX0lEX1MyQ19HRVRST09NSU5G",
                "TxBsEhgKFE1TR19JRF9DMlNfTEVBVkVST09NEG0SHwobTVNHX0lEX0MyU19H",
                "QU1FU1RBUlRSX1JFQURZEG8SFgoSTVNHX0lEX0MyU19HQU1FRU5EEHESIAob",
                "TVNHX0lEX1MyQ19OT1RJRllfRU5URVJST09NEMgBEiAKG01TR19JRF9TMkNf",
                "Tk9USUZZX0xFQVZFUk9PTRDJARImCiFNU0dfSURfUzJDX05PVElGWV9HQU1F",
                "U1RBUlRfUkVBRFkQygESIAobTVNHX0lEX1MyQ19OT1RJRllfR0FNRVNUQVJU",
                "EMsBEh4KGU1TR19JRF9TMkNfTk9USUZZX0dBTUVFTkQQzAESFgoRTVNHX0lE",
                "X0MyU19TWU5NU0cQrQISFgoRTVNHX0lEX1MyQ19TWU5NU0cQrgJiBnByb3Rv",
                "Mw=="));
        // The empty array means the descriptor depends on no other proto files. The first
        // GeneratedClrTypeInfo argument maps the descriptor's enums, in order, to CLR types, which
        // here is just MsgHead. The null means no message types are mapped.
        descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
            new pbr::FileDescriptor[] { },
            new pbr::GeneratedClrTypeInfo(new[] {typeof(global::MsgHead), }, null));
    }
    #endregion

}
#endregion

#endregion Designer generated code
