#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Velnonor.Licensing.Service.Library.ServerToApp {

  /// <summary>Holder for reflection information generated from ServerToApp.proto</summary>
  public static class ServerToAppReflection {
    #region Descriptor
    /// <summary>File descriptor for ServerToApp.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field without a null check, because the runtime finishes the static
      // constructor before any caller reaches this getter. If that constructor threw, every access
      // raises TypeInitializationException wrapping the original error, and the type stays
      // unusable for the rest of the application domain.
      get { return descriptor; }
    }
    /// <summary>
    /// Private, and assigned only in the static constructor below. After type initialization it
    /// therefore holds one descriptor, shared by all callers for the life of the process.
    /// </summary>
    static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once and thread-safely, before the first use of any static member. The
    /// order of steps matters: the bytes must exist before FromGeneratedCode parses them. Building
    /// the dependency array reads TimestampReflection.Descriptor and CommonReflection.Descriptor,
    /// which runs those types' own initializers first, so the imports can be resolved. A failure at
    /// any step surfaces as TypeInitializationException on first access. Such failures include
    /// invalid base64, unparsable bytes, an unresolved import or a type list that does not match.
    /// </summary>
    static ServerToAppReflection() {
      // Concatenates the chunks in order into one base64 text, then decodes it into the serialized
      // descriptor bytes. Chunk order and content must be kept exactly: any change alters or
      // corrupts the bytes, and FromBase64String throws FormatException on invalid text. Each 4
      // characters decode to 3 bytes, and the trailing "==" padding marks a last group that
      // carries a single byte. A text of 4n characters ending in "==" therefore yields 3n − 2
      // bytes.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChFTZXJ2ZXJUb0FwcC5wcm90bxIqRmFyby5MaWNlbnNpbmcuU2VydmljZS5M",
            "aWJyYXJ5LlNlcnZlclRvQXBwGh9nb29nbGUvcHJvdG9idWYvdGltZXN0YW1w",
            "LnByb3RvGgxDb21tb24ucHJvdG8iFQoEVVVJRBINCgVWYWx1ZRgBIAEoDCJ7",
            "ChJTaG93TWVzc2FnZVJlcXVlc3QSDQoFVGl0bGUYASABKAkSRQoEVHlwZRgC",
            "IAEoDjI3LkZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXJU",
            "b0FwcC5NZXNzYWdlVHlwZRIPCgdNZXNzYWdlGAMgASgJImcKEFNob3dNZXNz",
            "YWdlUmVwbHkSQgoIV2luZG93SWQYASABKAsyMC5GYXJvLkxpY2Vuc2luZy5T",
            "ZXJ2aWNlLkxpYnJhcnkuU2VydmVyVG9BcHAuVVVJRBIPCgdTdWNjZXNzGAIg",
            "ASgIIvgBChJTaG93TWFuYWdlclJlcXVlc3QSUwoHQXBwSW5mbxgBIAEoCzJC",
            "LkZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXJUb0FwcC5B",
            "cHBsaWNhdGlvbkluZm9ybWF0aW9uEksKBVRyaWFsGAIgASgLMjwuRmFyby5M",
            "aWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5LlNlcnZlclRvQXBwLlRyaWFsSW5m",
            "b3JtYXRpb24SQAoEUGFnZRgDIAEoDjIyLkZhcm8uTGljZW5zaW5nLlNlcnZp",
            "Y2UuTGlicmFyeS5Db21tb24uQXBwUGFnZUVudW0iVgoWQXBwbGljYXRpb25J",
            "bmZvcm1hdGlvbhIMCgROYW1lGAEgASgJEgwKBENvZGUYAiABKAkSDwoHQ3Vs",
            "dHVyZRgDIAEoCRIPCgdWZXJzaW9uGAQgASgJIrcCChBUcmlhbEluZm9ybWF0",
            "aW9uEgoKAklkGAEgASgFEkYKBVN0YXRlGAIgASgOMjcuRmFyby5MaWNlbnNp",
            "bmcuU2VydmljZS5MaWJyYXJ5LkNvbW1vbi5MaWNlbnNlU3RhdGVFbnVtEksK",
            "C0xpY2Vuc2VUeXBlGAMgASgOMjYuRmFyby5MaWNlbnNpbmcuU2VydmljZS5M",
            "aWJyYXJ5LkNvbW1vbi5MaWNlbnNlVHlwZUVudW0SLQoJU3RhcnREYXRlGAQg",
            "ASgLMhouZ29vZ2xlLnByb3RvYnVmLlRpbWVzdGFtcBIuCgpGaW5pc2hEYXRl",
            "GAUgASgLMhouZ29vZ2xlLnByb3RvYnVmLlRpbWVzdGFtcBIRCglUb3RhbERh",
            "eXMYBiABKAUSEAoIRGF5c0xlZnQYByABKAUiZwoQU2hvd01hbmFnZXJSZXBs",
            "eRJCCghXaW5kb3dJZBgBIAEoCzIwLkZhcm8uTGljZW5zaW5nLlNlcnZpY2Uu",
            "TGlicmFyeS5TZXJ2ZXJUb0FwcC5VVUlEEg8KB1N1Y2Nlc3MYAiABKAgisAEK",
            "E1Nob3dQcm9ncmVzc1JlcXVlc3QSTwoMSW5pdGlhbFZhbHVlGAEgASgLMjku",
            "RmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5LlNlcnZlclRvQXBwLlBy",
            "b2dyZXNzU3RhdGUSSAoFU3R5bGUYAiABKA4yOS5GYXJvLkxpY2Vuc2luZy5T",
            "ZXJ2aWNlLkxpYnJhcnkuU2VydmVyVG9BcHAuUHJvZ3Jlc3NTdHlsZSKKAQoN",
            "UHJvZ3Jlc3NTdGF0ZRISCgpQZXJjZW50YWdlGAEgASgFEg8KB01lc3NhZ2UY",
            "AiABKAkSVAoLTWVzc2FnZVR5cGUYAyABKA4yPy5GYXJvLkxpY2Vuc2luZy5T",
            "ZXJ2aWNlLkxpYnJhcnkuU2VydmVyVG9BcHAuUHJvZ3Jlc3NNZXNzYWdlVHlw",
            "ZSJoChFTaG93UHJvZ3Jlc3NSZXBseRJCCghXaW5kb3dJZBgBIAEoCzIwLkZh",
            "cm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXJUb0FwcC5VVUlE",
            "Eg8KB1N1Y2Nlc3MYAiABKAgipwEKFVByb2dyZXNzUmVwb3J0UmVxdWVzdBJE",
            "CgpQcm9ncmVzc0lkGAEgASgLMjAuRmFyby5MaWNlbnNpbmcuU2VydmljZS5M",
            "aWJyYXJ5LlNlcnZlclRvQXBwLlVVSUQSSAoFU3RhdGUYAiABKAsyOS5GYXJv",
            "LkxpY2Vuc2luZy5TZXJ2aWNlLkxpYnJhcnkuU2VydmVyVG9BcHAuUHJvZ3Jl",
            "c3NTdGF0ZSJnChNQcm9ncmVzc1JlcG9ydFJlcGx5ElAKBlN0YXR1cxgBIAEo",
            "DjJALkZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXJUb0Fw",
            "cC5Qcm9ncmVzc1JlcG9ydFN0YXR1cyJ4ChNEcml2ZXJTdGF0dXNSZXF1ZXN0",
            "Eg8KB0lzQWxpdmUYASABKAgSEgoKU3RhdHVzQ29kZRgCIAEoBRIcChRMb2Nh",
            "bGl6ZWREZXNjcmlwdGlvbhgDIAEoCRIeChZBcmVMaWNlbnNlc0luaXRpYWxp",
            "emVkGAQgASgIIhMKEURyaXZlclN0YXR1c1JlcGx5IlsKFExpY2Vuc2VzQWRk",
            "ZWRSZXF1ZXN0EkMKCExpY2Vuc2VzGAEgAygLMjEuRmFyby5MaWNlbnNpbmcu",
            "U2VydmljZS5MaWJyYXJ5LkNvbW1vbi5MaWNlbnNlTXNnIhQKEkxpY2Vuc2Vz",
            "QWRkZWRSZXBseSJdChZMaWNlbnNlc1JlbW92ZWRSZXF1ZXN0EkMKCExpY2Vu",
            "c2VzGAEgAygLMjEuRmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5LkNv",
            "bW1vbi5MaWNlbnNlTXNnIhYKFExpY2Vuc2VzUmVtb3ZlZFJlcGx5ImQKFkxp",
            "Y2Vuc2VzQ2hhbmdlZFJlcXVlc3QSSgoHQ2hhbmdlcxgBIAMoCzI5LkZhcm8u",
            "TGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXJUb0FwcC5MaWNlbnNl",
            "Q2hhbmdlIpgBCg1MaWNlbnNlQ2hhbmdlEkMKCFByZXZpb3VzGAEgASgLMjEu",
            "RmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5LkNvbW1vbi5MaWNlbnNl",
            "TXNnEkIKB0N1cnJlbnQYAiABKAsyMS5GYXJvLkxpY2Vuc2luZy5TZXJ2aWNl",
            "LkxpYnJhcnkuQ29tbW9uLkxpY2Vuc2VNc2ciFgoUTGljZW5zZXNDaGFuZ2Vk",
            "UmVwbHkihQEKG0xpY2Vuc2VTdGF0dXNDaGFuZ2VkUmVxdWVzdBIRCglMaWNl",
            "bnNlSWQYASABKAkSUwoGU3RhdHVzGAIgASgOMkMuRmFyby5MaWNlbnNpbmcu",
            "U2VydmljZS5MaWJyYXJ5LlNlcnZlclRvQXBwLkxpY2Vuc2VVcGRhdGVTdGF0",
            "dXNFbnVtIhsKGUxpY2Vuc2VTdGF0dXNDaGFuZ2VkUmVwbHkieAoaTGljZW5z",
            "ZVVwZGF0ZVJlc3VsdFJlcXVlc3QSEQoJTGljZW5zZUlkGAEgASgJEkcKBlJl",
            "c3VsdBgCIAEoDjI3LkZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5D",
            "b21tb24uVXBkYXRlUmVzdWx0RW51bSIaChhMaWNlbnNlVXBkYXRlUmVzdWx0",
            "UmVwbHkiWAoSQ2xvc2VXaW5kb3dSZXF1ZXN0EkIKCFdpbmRvd0lkGAEgASgL",
            "MjAuRmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5LlNlcnZlclRvQXBw",
            "LlVVSUQiIgoQQ2xvc2VXaW5kb3dSZXBseRIOCgZDbG9zZWQYASABKAgiGgoY",
            "QkdBcHBSdW5uaW5nU3RhdGVSZXF1ZXN0IikKFkJHQXBwUnVubmluZ1N0YXRl",
            "UmVwbHkSDwoHU3VjY2VzcxgBIAEoCCJ7CiFTaG93TGljZW5zZVNlbGVjdGlv",
            "bldpbmRvd1JlcXVlc3QSVgoOTGljZW5zZVByb2R1Y3QYASADKAsyPi5GYXJv",
            "LkxpY2Vuc2luZy5TZXJ2aWNlLkxpYnJhcnkuQ29tbW9uLlNpbXBsZUxpY2Vu",
            "c2VQcm9kdWN0TXNnIqkBCh9TaG93TGljZW5zZVNlbGVjdGlvbldpbmRvd1Jl",
            "cGx5Eg8KB1N1Y2Nlc3MYASABKAgSXgoWU2VsZWN0ZWRMaWNlbnNlUHJvZHVj",
            "dBgCIAEoCzI+LkZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5Db21t",
            "b24uU2ltcGxlTGljZW5zZVByb2R1Y3RNc2cSFQoNUmVtZW1iZXJMb2dpbhgD",
            "IAEoCCpdCgtNZXNzYWdlVHlwZRIQCgxNRVNTQUdFX0lORk8QABIRCg1NRVNT",
            "QUdFX0VSUk9SEAESFAoQTUVTU0FHRV9RVUVTVElPThACEhMKD01FU1NBR0Vf",
            "V0FSTklORxADKl4KE1Byb2dyZXNzTWVzc2FnZVR5cGUSFgoSUFJPR1JFU1Nf",
            "VFlQRV9OT05FEAASFgoSUFJPR1JFU1NfVFlQRV9JTkZPEAESFwoTUFJPR1JF",
            "U1NfVFlQRV9FUlJPUhACKkYKDVByb2dyZXNzU3R5bGUSGgoWUFJPR1JFU1Nf",
            "U1RZTEVfR0VORVJJQxAAEhkKFVBST0dSRVNTX1NUWUxFX1dJWkFSRBABKngK",
            "FFByb2dyZXNzUmVwb3J0U3RhdHVzEhIKDlBST0dSRVNTX0VSUk9SEAASDwoL",
            "UFJPR1JFU1NfT0sQARIbChdQUk9HUkVTU19VVUlEX05PVF9GT1VORBACEh4K",
            "GlBST0dSRVNTX1dST05HX1VVSURfV0lORE9XEAMqcgoXTGljZW5zZVVwZGF0",
            "ZVN0YXR1c0VudW0SGAoUTElDRU5TRV9TVEFUVVNfUkVBRFkQABIgChxMSUNF",
            "TlNFX1NUQVRVU19VUERBVEVfUVVFVUVEEAESGwoXTElDRU5TRV9TVEFUVVNf",
            "VVBEQVRJTkcQAjKIEAoXTGljZW5zaW5nU2VydmVyVG9BcHBBUEkSjQEKC1No",
            "b3dNZXNzYWdlEj4uRmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5LlNl",
            "cnZlclRvQXBwLlNob3dNZXNzYWdlUmVxdWVzdBo8LkZhcm8uTGljZW5zaW5n",
            "LlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXJUb0FwcC5TaG93TWVzc2FnZVJlcGx5",
            "IgASjQEKC1Nob3dNYW5hZ2VyEj4uRmFyby5MaWNlbnNpbmcuU2VydmljZS5M",
            "aWJyYXJ5LlNlcnZlclRvQXBwLlNob3dNYW5hZ2VyUmVxdWVzdBo8LkZhcm8u",
            "TGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXJUb0FwcC5TaG93TWFu",
            "YWdlclJlcGx5IgASkAEKDFNob3dQcm9ncmVzcxI/LkZhcm8uTGljZW5zaW5n",
            "LlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXJUb0FwcC5TaG93UHJvZ3Jlc3NSZXF1",
            "ZXN0Gj0uRmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5LlNlcnZlclRv",
            "QXBwLlNob3dQcm9ncmVzc1JlcGx5IgASlgEKDlByb2dyZXNzUmVwb3J0EkEu",
            "RmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5LlNlcnZlclRvQXBwLlBy",
            "b2dyZXNzUmVwb3J0UmVxdWVzdBo/LkZhcm8uTGljZW5zaW5nLlNlcnZpY2Uu",
            "TGlicmFyeS5TZXJ2ZXJUb0FwcC5Qcm9ncmVzc1JlcG9ydFJlcGx5IgASkAEK",
            "DERyaXZlclN0YXR1cxI/LkZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFy",
            "eS5TZXJ2ZXJUb0FwcC5Ecml2ZXJTdGF0dXNSZXF1ZXN0Gj0uRmFyby5MaWNl",
            "bnNpbmcuU2VydmljZS5MaWJyYXJ5LlNlcnZlclRvQXBwLkRyaXZlclN0YXR1",
            "c1JlcGx5IgASkwEKDUxpY2Vuc2VzQWRkZWQSQC5GYXJvLkxpY2Vuc2luZy5T",
            "ZXJ2aWNlLkxpYnJhcnkuU2VydmVyVG9BcHAuTGljZW5zZXNBZGRlZFJlcXVl",
            "c3QaPi5GYXJvLkxpY2Vuc2luZy5TZXJ2aWNlLkxpYnJhcnkuU2VydmVyVG9B",
            "cHAuTGljZW5zZXNBZGRlZFJlcGx5IgASmQEKD0xpY2Vuc2VzUmVtb3ZlZBJC",
            "LkZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXJUb0FwcC5M",
            "aWNlbnNlc1JlbW92ZWRSZXF1ZXN0GkAuRmFyby5MaWNlbnNpbmcuU2Vydmlj",
            "ZS5MaWJyYXJ5LlNlcnZlclRvQXBwLkxpY2Vuc2VzUmVtb3ZlZFJlcGx5IgAS",
            "mQEKD0xpY2Vuc2VzQ2hhbmdlZBJCLkZhcm8uTGljZW5zaW5nLlNlcnZpY2Uu",
            "TGlicmFyeS5TZXJ2ZXJUb0FwcC5MaWNlbnNlc0NoYW5nZWRSZXF1ZXN0GkAu",
            "RmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5LlNlcnZlclRvQXBwLkxp",
            "Y2Vuc2VzQ2hhbmdlZFJlcGx5IgASqAEKFExpY2Vuc2VTdGF0dXNDaGFuZ2Vk",
            "EkcuRmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5LlNlcnZlclRvQXBw",
            "LkxpY2Vuc2VTdGF0dXNDaGFuZ2VkUmVxdWVzdBpFLkZhcm8uTGljZW5zaW5n",
            "LlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXJUb0FwcC5MaWNlbnNlU3RhdHVzQ2hh",
            "bmdlZFJlcGx5IgASpQEKE0xpY2Vuc2VVcGRhdGVSZXN1bHQSRi5GYXJvLkxp",
            "Y2Vuc2luZy5TZXJ2aWNlLkxpYnJhcnkuU2VydmVyVG9BcHAuTGljZW5zZVVw",
            "ZGF0ZVJlc3VsdFJlcXVlc3QaRC5GYXJvLkxpY2Vuc2luZy5TZXJ2aWNlLkxp",
            "YnJhcnkuU2VydmVyVG9BcHAuTGljZW5zZVVwZGF0ZVJlc3VsdFJlcGx5IgAS",
            "jQEKC0Nsb3NlV2luZG93Ej4uRmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJy",
            "YXJ5LlNlcnZlclRvQXBwLkNsb3NlV2luZG93UmVxdWVzdBo8LkZhcm8uTGlj",
            "ZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXJUb0FwcC5DbG9zZVdpbmRv",
            "d1JlcGx5IgASnwEKEUJHQXBwUnVubmluZ1N0YXRlEkQuRmFyby5MaWNlbnNp",
            "bmcuU2VydmljZS5MaWJyYXJ5LlNlcnZlclRvQXBwLkJHQXBwUnVubmluZ1N0",
            "YXRlUmVxdWVzdBpCLkZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5T",
            "ZXJ2ZXJUb0FwcC5CR0FwcFJ1bm5pbmdTdGF0ZVJlcGx5IgASugEKGlNob3dM",
            "aWNlbnNlU2VsZWN0aW9uV2luZG93Ek0uRmFyby5MaWNlbnNpbmcuU2Vydmlj",
            "ZS5MaWJyYXJ5LlNlcnZlclRvQXBwLlNob3dMaWNlbnNlU2VsZWN0aW9uV2lu",
            "ZG93UmVxdWVzdBpLLkZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5T",
            "ZXJ2ZXJUb0FwcC5TaG93TGljZW5zZVNlbGVjdGlvbldpbmRvd1JlcGx5IgBC",
            "WAoRaW8uZ3JwYy5saWNlbnNpbmdCDkxpY2Vuc2luZ1Byb3RvUAGiAgNITFeq",
            "AipGYXJvLkxpY2Vuc2luZy5TZXJ2aWNlLkxpYnJhcnkuU2VydmVyVG9BcHBi",
            "BnByb3RvMw=="));
      // Parses the bytes and resolves each import against the dependency array, which has to
      // supply the files the descriptor imports. The binding arrays are matched to descriptor
      // declarations by position. The five enum types and the 31 message entries follow
      // declaration order, and each property-name array follows that message's field order. For
      // example, the second field of ShowMessageRequest binds to the Type property. A null name
      // list marks a message with no fields, such as DriverStatusReply. The remaining nulls mean
      // no oneofs, extensions, nested enums or nested messages. Reordering any entry misbinds the
      // reflection accessors.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, global::Velnonor.Licensing.Service.Library.Common.CommonReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.MessageType), typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.ProgressMessageType), typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.ProgressStyle), typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.ProgressReportStatus), typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.LicenseUpdateStatusEnum), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.UUID), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.UUID.Parser, new[]{ "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.ShowMessageRequest), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.ShowMessageRequest.Parser, new[]{ "Title", "Type", "Message" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.ShowMessageReply), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.ShowMessageReply.Parser, new[]{ "WindowId", "Success" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.ShowManagerRequest), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.ShowManagerRequest.Parser, new[]{ "AppInfo", "Trial", "Page" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.ApplicationInformation), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.ApplicationInformation.Parser, new[]{ "Name", "Code", "Culture", "Version" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.TrialInformation), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.TrialInformation.Parser, new[]{ "Id", "State", "LicenseType", "StartDate", "FinishDate", "TotalDays", "DaysLeft" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.ShowManagerReply), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.ShowManagerReply.Parser, new[]{ "WindowId", "Success" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.ShowProgressRequest), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.ShowProgressRequest.Parser, new[]{ "InitialValue", "Style" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.ProgressState), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.ProgressState.Parser, new[]{ "Percentage", "Message", "MessageType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.ShowProgressReply), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.ShowProgressReply.Parser, new[]{ "WindowId", "Success" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.ProgressReportRequest), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.ProgressReportRequest.Parser, new[]{ "ProgressId", "State" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.ProgressReportReply), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.ProgressReportReply.Parser, new[]{ "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.DriverStatusRequest), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.DriverStatusRequest.Parser, new[]{ "IsAlive", "StatusCode", "LocalizedDescription", "AreLicensesInitialized" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.DriverStatusReply), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.DriverStatusReply.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.LicensesAddedRequest), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.LicensesAddedRequest.Parser, new[]{ "Licenses" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.LicensesAddedReply), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.LicensesAddedReply.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.LicensesRemovedRequest), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.LicensesRemovedRequest.Parser, new[]{ "Licenses" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.LicensesRemovedReply), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.LicensesRemovedReply.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.LicensesChangedRequest), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.LicensesChangedRequest.Parser, new[]{ "Changes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.LicenseChange), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.LicenseChange.Parser, new[]{ "Previous", "Current" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.LicensesChangedReply), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.LicensesChangedReply.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.LicenseStatusChangedRequest), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.LicenseStatusChangedRequest.Parser, new[]{ "LicenseId", "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.LicenseStatusChangedReply), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.LicenseStatusChangedReply.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.LicenseUpdateResultRequest), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.LicenseUpdateResultRequest.Parser, new[]{ "LicenseId", "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.LicenseUpdateResultReply), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.LicenseUpdateResultReply.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.CloseWindowRequest), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.CloseWindowRequest.Parser, new[]{ "WindowId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.CloseWindowReply), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.CloseWindowReply.Parser, new[]{ "Closed" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.BGAppRunningStateRequest), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.BGAppRunningStateRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.BGAppRunningStateReply), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.BGAppRunningStateReply.Parser, new[]{ "Success" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.ShowLicenseSelectionWindowRequest), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.ShowLicenseSelectionWindowRequest.Parser, new[]{ "LicenseProduct" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.ServerToApp.ShowLicenseSelectionWindowReply), (pb::MessageParser)global::Velnonor.Licensing.Service.Library.ServerToApp.ShowLicenseSelectionWindowReply.Parser, new[]{ "Success", "SelectedLicenseProduct", "RememberLogin" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
