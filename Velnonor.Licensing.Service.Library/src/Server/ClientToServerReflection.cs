#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Velnonor.Licensing.Service.Library.Server {

  /// <summary>Holder for reflection information generated from ClientToServer.proto</summary>
  public static partial class ClientToServerReflection {

    #region Descriptor
    /// <summary>File descriptor for ClientToServer.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this property runs the static constructor first, so the value is already built
      // when it is returned. If building failed, every access throws TypeInitializationException
      // instead of returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Written only by the static constructor and not reassigned by the shown code. The CLR runs a
    /// type's initializer once, so concurrent first readers all see the same instance.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs before the first use of Descriptor. The two dependency Descriptor reads in the call
    /// below run their own classes' initializers first, so those descriptors exist before this
    /// file's descriptor is linked to them. An exception thrown here leaves the class unusable for
    /// the rest of the process lifetime.
    /// </summary>
    static ClientToServerReflection() {
      // The serialized descriptor is stored as Base64 text split into pieces, and string.Concat
      // rejoins them in the order written, so the pieces must not be reordered or edited by hand.
      // A malformed string makes FromBase64String throw FormatException during type
      // initialization.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChRDbGllbnRUb1NlcnZlci5wcm90bxIlRmFyby5MaWNlbnNpbmcuU2Vydmlj",
            "ZS5MaWJyYXJ5LlNlcnZlchofZ29vZ2xlL3Byb3RvYnVmL3RpbWVzdGFtcC5w",
            "cm90bxoMQ29tbW9uLnByb3RvIrcCChFJbml0aWFsaXplUmVxdWVzdBJgChRB",
            "cHBsaWNhdGlvbkFyZ3VtZW50cxgBIAEoCzJCLkZhcm8uTGljZW5zaW5nLlNl",
            "cnZpY2UuTGlicmFyeS5TZXJ2ZXIuQXBwbGljYXRpb25Bcmd1bWVudHNSZXF1",
            "ZXN0ElYKD1NlcnZlckFyZ3VtZW50cxgCIAEoCzI9LkZhcm8uTGljZW5zaW5n",
            "LlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXIuU2VydmVyQXJndW1lbnRzUmVxdWVz",
            "dBJUCg5MaWNlbnNlT3B0aW9ucxgDIAEoCzI8LkZhcm8uTGljZW5zaW5nLlNl",
            "cnZpY2UuTGlicmFyeS5TZXJ2ZXIuTGljZW5zZU9wdGlvbnNSZXF1ZXN0EhIK",
            "ClNpbGVudE1vZGUYBCABKAgiawoPSW5pdGlhbGl6ZVJlcGx5EkcKBlN0YXR1",
            "cxgBIAEoDjI3LkZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5TZXJ2",
            "ZXIuSW5pdGlhbGl6ZVN0YXR1cxIPCgdNZXNzYWdlGAIgASgJImsKG0FwcGxp",
            "Y2F0aW9uQXJndW1lbnRzUmVxdWVzdBIXCg9BcHBsaWNhdGlvbk5hbWUYASAB",
            "KAkSGgoSQXBwbGljYXRpb25WZXJzaW9uGAIgASgJEhcKD0FwcGxpY2F0aW9u",
            "Q29kZRgDIAEoCSJBChVMaWNlbnNlRmVhdHVyZVJlcXVlc3QSDQoFTWluSWQY",
            "ASABKAUSCgoCSWQYAiABKAUSDQoFTWF4SWQYAyABKAUiZwoWU2VydmVyQXJn",
            "dW1lbnRzUmVxdWVzdBJNCg5WZW5kb3JDb2RlVHlwZRgBIAEoDjI1LkZhcm8u",
            "TGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5Db21tb24uVmVuZG9yQ29kZUVu",
            "dW0igAEKFUxpY2Vuc2VPcHRpb25zUmVxdWVzdBJnChlGZWF0dXJlT2NjdXBh",
            "dGlvblN0cmF0ZWd5GAEgASgOMkQuRmFyby5MaWNlbnNpbmcuU2VydmljZS5M",
            "aWJyYXJ5LlNlcnZlci5GZWF0dXJlT2NjdXBhdGlvblN0cmF0ZWd5RW51bSIS",
            "ChBIZWFydEJlYXRSZXF1ZXN0IiAKDkhlYXJ0QmVhdFJlcGx5Eg4KBlN0YXR1",
            "cxgBIAEoCCIRCg9TaHV0ZG93blJlcXVlc3QiDwoNU2h1dGRvd25SZXBseSJp",
            "ChdMb2dpbkFsbEZlYXR1cmVzUmVxdWVzdBJOCghGZWF0dXJlcxgBIAMoCzI8",
            "LkZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXIuTGljZW5z",
            "ZUZlYXR1cmVSZXF1ZXN0IqcBChVMb2dpbkFsbEZlYXR1cmVzUmVwbHkSRwoG",
            "UmVzdWx0GAEgASgOMjcuRmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5",
            "LkNvbW1vbi5GZWF0dXJlTG9naW5FbnVtEkUKCFVpU3RhdHVzGAIgASgOMjMu",
            "RmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5LkNvbW1vbi5VaVN0YXR1",
            "c0VudW0iaAoWTG9naW5BbnlQcm9kdWN0UmVxdWVzdBJOCghQcm9kdWN0cxgB",
            "IAMoCzI8LkZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXIu",
            "TGljZW5zZVByb2R1Y3RNZXNzYWdlIroBChRMb2dpbkFueVByb2R1Y3RSZXBs",
            "eRIPCgdTdWNjZXNzGAEgASgIEkoKB1Byb2R1Y3QYAiABKAsyOS5GYXJvLkxp",
            "Y2Vuc2luZy5TZXJ2aWNlLkxpYnJhcnkuU2VydmVyLlByb2R1Y3RMb2dpblJl",
            "c3VsdBJFCghVaVN0YXR1cxgDIAEoDjIzLkZhcm8uTGljZW5zaW5nLlNlcnZp",
            "Y2UuTGlicmFyeS5Db21tb24uVWlTdGF0dXNFbnVtIpMBChVMaWNlbnNlUHJv",
            "ZHVjdE1lc3NhZ2USCgoCSWQYASABKAUSDAoETmFtZRgCIAEoCRIQCghJc0xv",
            "Y2tlZBgDIAEoCBJOCghGZWF0dXJlcxgEIAMoCzI8LkZhcm8uTGljZW5zaW5n",
            "LlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXIuTGljZW5zZUZlYXR1cmVSZXF1ZXN0",
            "IqEEChJQcm9kdWN0TG9naW5SZXN1bHQSDwoHU3VjY2VzcxgBIAEoCBJLCgtM",
            "aWNlbnNlVHlwZRgCIAEoDjI2LkZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGli",
            "cmFyeS5Db21tb24uTGljZW5zZVR5cGVFbnVtEk8KDUxpY2Vuc2VTdGF0dXMY",
            "AyABKA4yOC5GYXJvLkxpY2Vuc2luZy5TZXJ2aWNlLkxpYnJhcnkuQ29tbW9u",
            "LkxpY2Vuc2VTdGF0dXNFbnVtEjIKDkV4cGlyYXRpb25EYXRlGAQgASgLMhou",
            "Z29vZ2xlLnByb3RvYnVmLlRpbWVzdGFtcBIQCghIb3N0TmFtZRgFIAEoCRIR",
            "CglIb3N0U2NvcGUYBiABKAUSEQoJSG9zdEtleUlkGAcgASgJEhMKC0hvc3RL",
            "ZXlUeXBlGAggASgFEhkKEUxvZ2dlZEluUHJvZHVjdElkGAkgASgFEhwKFExv",
            "Z2dlZEluUHJvZHVjdEVtc0lkGAogASgFEmkKEExvZ2dlZEluRmVhdHVyZXMY",
            "CyADKAsyTy5GYXJvLkxpY2Vuc2luZy5TZXJ2aWNlLkxpYnJhcnkuU2VydmVy",
            "LlByb2R1Y3RMb2dpblJlc3VsdC5Mb2dnZWRJbkZlYXR1cmVzRW50cnkaNwoV",
            "TG9nZ2VkSW5GZWF0dXJlc0VudHJ5EgsKA2tleRgBIAEoBRINCgV2YWx1ZRgC",
            "IAEoCDoCOAEiagoYTG9nb3V0QWxsRmVhdHVyZXNSZXF1ZXN0Ek4KCEZlYXR1",
            "cmVzGAEgAygLMjwuRmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5LlNl",
            "cnZlci5MaWNlbnNlRmVhdHVyZVJlcXVlc3QiKQoWTG9nb3V0QWxsRmVhdHVy",
            "ZXNSZXBseRIPCgdTdWNjZXNzGAEgASgIImoKGExvZ291dEFsbFByb2R1Y3Rz",
            "UmVxdWVzdBJOCghQcm9kdWN0cxgBIAMoCzI8LkZhcm8uTGljZW5zaW5nLlNl",
            "cnZpY2UuTGlicmFyeS5TZXJ2ZXIuTGljZW5zZVByb2R1Y3RNZXNzYWdlIikK",
            "FkxvZ291dEFsbFByb2R1Y3RzUmVwbHkSDwoHU3VjY2VzcxgBIAEoCCISChBM",
            "b2dvdXRBbGxSZXF1ZXN0IiEKDkxvZ291dEFsbFJlcGx5Eg8KB1N1Y2Nlc3MY",
            "ASABKAgiVgoSU2hvd01hbmFnZXJSZXF1ZXN0EkAKBFBhZ2UYASABKA4yMi5G",
            "YXJvLkxpY2Vuc2luZy5TZXJ2aWNlLkxpYnJhcnkuQ29tbW9uLkFwcFBhZ2VF",
            "bnVtImoKEFNob3dNYW5hZ2VyUmVwbHkSDwoHU3VjY2VzcxgBIAEoCBJFCghV",
            "aVN0YXR1cxgCIAEoDjIzLkZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFy",
            "eS5Db21tb24uVWlTdGF0dXNFbnVtImkKGElzRmVhdHVyZUxvZ2dlZEluUmVx",
            "dWVzdBJNCgdGZWF0dXJlGAEgASgLMjwuRmFyby5MaWNlbnNpbmcuU2Vydmlj",
            "ZS5MaWJyYXJ5LlNlcnZlci5MaWNlbnNlRmVhdHVyZVJlcXVlc3QiLAoWSXNG",
            "ZWF0dXJlTG9nZ2VkSW5SZXBseRISCgpJc0xvZ2dlZEluGAEgASgIImkKGElz",
            "UHJvZHVjdExvZ2dlZEluUmVxdWVzdBJNCgdQcm9kdWN0GAEgASgLMjwuRmFy",
            "by5MaWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5LlNlcnZlci5MaWNlbnNlUHJv",
            "ZHVjdE1lc3NhZ2UiagoWSXNQcm9kdWN0TG9nZ2VkSW5SZXBseRJQCg5Mb2dn",
            "ZWRJblJlc3VsdBgBIAEoCzI4LkZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGli",
            "cmFyeS5TZXJ2ZXIuTG9nZ2VkSW5SZXN1bHRNc2cilAEKEUxvZ2dlZEluUmVz",
            "dWx0TXNnEkQKBVN0YXRlGAEgASgOMjUuRmFyby5MaWNlbnNpbmcuU2Vydmlj",
            "ZS5MaWJyYXJ5LkNvbW1vbi5Mb2dpblN0YXRlRW51bRIaChJMb2dnZWRJbkZl",
            "YXR1cmVJZHMYAiADKAUSHQoVTm90TG9nZ2VkSW5GZWF0dXJlSWRzGAMgAygF",
            "IhkKF0lzTWFuYWdlclJ1bm5pbmdSZXF1ZXN0IjUKFUlzTWFuYWdlclJ1bm5p",
            "bmdSZXBseRIcChRJc0Nvbm5lY3RlZFRvU2VydmljZRgBIAEoCCJ5CidGb3Jn",
            "ZXRMb2dpbkFsbEZlYXR1cmVzUHJlZmVyZW5jZVJlcXVlc3QSTgoIRmVhdHVy",
            "ZXMYASADKAsyPC5GYXJvLkxpY2Vuc2luZy5TZXJ2aWNlLkxpYnJhcnkuU2Vy",
            "dmVyLkxpY2Vuc2VGZWF0dXJlUmVxdWVzdCI4CiVGb3JnZXRMb2dpbkFsbEZl",
            "YXR1cmVzUHJlZmVyZW5jZVJlcGx5Eg8KB1JlbW92ZWQYASABKAgieAomRm9y",
            "Z2V0TG9naW5BbnlQcm9kdWN0UHJlZmVyZW5jZVJlcXVlc3QSTgoIUHJvZHVj",
            "dHMYASADKAsyPC5GYXJvLkxpY2Vuc2luZy5TZXJ2aWNlLkxpYnJhcnkuU2Vy",
            "dmVyLkxpY2Vuc2VQcm9kdWN0TWVzc2FnZSI3CiRGb3JnZXRMb2dpbkFueVBy",
            "b2R1Y3RQcmVmZXJlbmNlUmVwbHkSDwoHUmVtb3ZlZBgBIAEoCCpfCh1GZWF0",
            "dXJlT2NjdXBhdGlvblN0cmF0ZWd5RW51bRIcChhGRUFUVVJFT0NDVVBBVElP",
            "Tl9TSU1QTEUQABIgChxGRUFUVVJFT0NDVVBBVElPTl9BTExQUk9EVUNUEAEq",
            "bAoQSW5pdGlhbGl6ZVN0YXR1cxIVChFJTklUSUFMSVpBVElPTl9PSxAAEiYK",
            "IklOSVRJQUxJWkFUSU9OX0FMUkVBRFlfSU5JVElBTElaRUQQARIZChVJTklU",
            "SUFMSVpBVElPTl9GQUlMRUQQAjK0EAoMTGljZW5zaW5nQVBJEoABCgpJbml0",
            "aWFsaXplEjguRmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5LlNlcnZl",
            "ci5Jbml0aWFsaXplUmVxdWVzdBo2LkZhcm8uTGljZW5zaW5nLlNlcnZpY2Uu",
            "TGlicmFyeS5TZXJ2ZXIuSW5pdGlhbGl6ZVJlcGx5IgASfQoJSGVhcnRCZWF0",
            "EjcuRmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5LlNlcnZlci5IZWFy",
            "dEJlYXRSZXF1ZXN0GjUuRmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5",
            "LlNlcnZlci5IZWFydEJlYXRSZXBseSIAEnoKCFNodXRkb3duEjYuRmFyby5M",
            "aWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5LlNlcnZlci5TaHV0ZG93blJlcXVl",
            "c3QaNC5GYXJvLkxpY2Vuc2luZy5TZXJ2aWNlLkxpYnJhcnkuU2VydmVyLlNo",
            "dXRkb3duUmVwbHkiABKSAQoQTG9naW5BbGxGZWF0dXJlcxI+LkZhcm8uTGlj",
            "ZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXIuTG9naW5BbGxGZWF0dXJl",
            "c1JlcXVlc3QaPC5GYXJvLkxpY2Vuc2luZy5TZXJ2aWNlLkxpYnJhcnkuU2Vy",
            "dmVyLkxvZ2luQWxsRmVhdHVyZXNSZXBseSIAEo8BCg9Mb2dpbkFueVByb2R1",
            "Y3QSPS5GYXJvLkxpY2Vuc2luZy5TZXJ2aWNlLkxpYnJhcnkuU2VydmVyLkxv",
            "Z2luQW55UHJvZHVjdFJlcXVlc3QaOy5GYXJvLkxpY2Vuc2luZy5TZXJ2aWNl",
            "LkxpYnJhcnkuU2VydmVyLkxvZ2luQW55UHJvZHVjdFJlcGx5IgASlQEKEUxv",
            "Z291dEFsbEZlYXR1cmVzEj8uRmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJy",
            "YXJ5LlNlcnZlci5Mb2dvdXRBbGxGZWF0dXJlc1JlcXVlc3QaPS5GYXJvLkxp",
            "Y2Vuc2luZy5TZXJ2aWNlLkxpYnJhcnkuU2VydmVyLkxvZ291dEFsbEZlYXR1",
            "cmVzUmVwbHkiABKVAQoRTG9nb3V0QWxsUHJvZHVjdHMSPy5GYXJvLkxpY2Vu",
            "c2luZy5TZXJ2aWNlLkxpYnJhcnkuU2VydmVyLkxvZ291dEFsbFByb2R1Y3Rz",
            "UmVxdWVzdBo9LkZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5TZXJ2",
            "ZXIuTG9nb3V0QWxsUHJvZHVjdHNSZXBseSIAEn0KCUxvZ291dEFsbBI3LkZh",
            "cm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXIuTG9nb3V0QWxs",
            "UmVxdWVzdBo1LkZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5TZXJ2",
            "ZXIuTG9nb3V0QWxsUmVwbHkiABKDAQoLU2hvd01hbmFnZXISOS5GYXJvLkxp",
            "Y2Vuc2luZy5TZXJ2aWNlLkxpYnJhcnkuU2VydmVyLlNob3dNYW5hZ2VyUmVx",
            "dWVzdBo3LkZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXIu",
            "U2hvd01hbmFnZXJSZXBseSIAEpUBChFJc0ZlYXR1cmVMb2dnZWRJbhI/LkZh",
            "cm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXIuSXNGZWF0dXJl",
            "TG9nZ2VkSW5SZXF1ZXN0Gj0uRmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJy",
            "YXJ5LlNlcnZlci5Jc0ZlYXR1cmVMb2dnZWRJblJlcGx5IgASlQEKEUlzUHJv",
            "ZHVjdExvZ2dlZEluEj8uRmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5",
            "LlNlcnZlci5Jc1Byb2R1Y3RMb2dnZWRJblJlcXVlc3QaPS5GYXJvLkxpY2Vu",
            "c2luZy5TZXJ2aWNlLkxpYnJhcnkuU2VydmVyLklzUHJvZHVjdExvZ2dlZElu",
            "UmVwbHkiABKSAQoQSXNNYW5hZ2VyUnVubmluZxI+LkZhcm8uTGljZW5zaW5n",
            "LlNlcnZpY2UuTGlicmFyeS5TZXJ2ZXIuSXNNYW5hZ2VyUnVubmluZ1JlcXVl",
            "c3QaPC5GYXJvLkxpY2Vuc2luZy5TZXJ2aWNlLkxpYnJhcnkuU2VydmVyLklz",
            "TWFuYWdlclJ1bm5pbmdSZXBseSIAEsIBCiBGb3JnZXRMb2dpbkFsbEZlYXR1",
            "cmVzUHJlZmVyZW5jZRJOLkZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFy",
            "eS5TZXJ2ZXIuRm9yZ2V0TG9naW5BbGxGZWF0dXJlc1ByZWZlcmVuY2VSZXF1",
            "ZXN0GkwuRmFyby5MaWNlbnNpbmcuU2VydmljZS5MaWJyYXJ5LlNlcnZlci5G",
            "b3JnZXRMb2dpbkFsbEZlYXR1cmVzUHJlZmVyZW5jZVJlcGx5IgASvwEKH0Zv",
            "cmdldExvZ2luQW55UHJvZHVjdFByZWZlcmVuY2USTS5GYXJvLkxpY2Vuc2lu",
            "Zy5TZXJ2aWNlLkxpYnJhcnkuU2VydmVyLkZvcmdldExvZ2luQW55UHJvZHVj",
            "dFByZWZlcmVuY2VSZXF1ZXN0GksuRmFyby5MaWNlbnNpbmcuU2VydmljZS5M",
            "aWJyYXJ5LlNlcnZlci5Gb3JnZXRMb2dpbkFueVByb2R1Y3RQcmVmZXJlbmNl",
            "UmVwbHkiAEJTChFpby5ncnBjLmxpY2Vuc2luZ0IOTGljZW5zaW5nUHJvdG9Q",
            "AaICA0hMV6oCJUZhcm8uTGljZW5zaW5nLlNlcnZpY2UuTGlicmFyeS5TZXJ2",
            "ZXJiBnByb3RvMw=="));
      // FromGeneratedCode parses the bytes and resolves the declared imports against the
      // dependency array. It then pairs descriptors with CLR types by position: the first array
      // gives the top-level enums, and each message entry gives its class, its static Parser and
      // its C# property names in field order. The nulls mean no oneofs, nested enums or nested
      // messages, and entries without names belong to messages without fields. The lone null
      // nested entry under ProductLoginResult marks a nested type with no class of its own, as the
      // library does for map entries. Reordering an array so it no longer matches the encoded
      // order breaks reflection.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, global::Velnonor.Licensing.Service.Library.Common.CommonReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Velnonor.Licensing.Service.Library.Server.FeatureOccupationStrategyEnum), typeof(global::Velnonor.Licensing.Service.Library.Server.InitializeStatus), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.InitializeRequest), global::Velnonor.Licensing.Service.Library.Server.InitializeRequest.Parser, new[]{ "ApplicationArguments", "ServerArguments", "LicenseOptions", "SilentMode" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.InitializeReply), global::Velnonor.Licensing.Service.Library.Server.InitializeReply.Parser, new[]{ "Status", "Message" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.ApplicationArgumentsRequest), global::Velnonor.Licensing.Service.Library.Server.ApplicationArgumentsRequest.Parser, new[]{ "ApplicationName", "ApplicationVersion", "ApplicationCode" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.LicenseFeatureRequest), global::Velnonor.Licensing.Service.Library.Server.LicenseFeatureRequest.Parser, new[]{ "MinId", "Id", "MaxId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.ServerArgumentsRequest), global::Velnonor.Licensing.Service.Library.Server.ServerArgumentsRequest.Parser, new[]{ "VendorCodeType" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.LicenseOptionsRequest), global::Velnonor.Licensing.Service.Library.Server.LicenseOptionsRequest.Parser, new[]{ "FeatureOccupationStrategy" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.HeartBeatRequest), global::Velnonor.Licensing.Service.Library.Server.HeartBeatRequest.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.HeartBeatReply), global::Velnonor.Licensing.Service.Library.Server.HeartBeatReply.Parser, new[]{ "Status" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.ShutdownRequest), global::Velnonor.Licensing.Service.Library.Server.ShutdownRequest.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.ShutdownReply), global::Velnonor.Licensing.Service.Library.Server.ShutdownReply.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.LoginAllFeaturesRequest), global::Velnonor.Licensing.Service.Library.Server.LoginAllFeaturesRequest.Parser, new[]{ "Features" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.LoginAllFeaturesReply), global::Velnonor.Licensing.Service.Library.Server.LoginAllFeaturesReply.Parser, new[]{ "Result", "UiStatus" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.LoginAnyProductRequest), global::Velnonor.Licensing.Service.Library.Server.LoginAnyProductRequest.Parser, new[]{ "Products" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.LoginAnyProductReply), global::Velnonor.Licensing.Service.Library.Server.LoginAnyProductReply.Parser, new[]{ "Success", "Product", "UiStatus" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.LicenseProductMessage), global::Velnonor.Licensing.Service.Library.Server.LicenseProductMessage.Parser, new[]{ "Id", "Name", "IsLocked", "Features" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.ProductLoginResult), global::Velnonor.Licensing.Service.Library.Server.ProductLoginResult.Parser, new[]{ "Success", "LicenseType", "LicenseStatus", "ExpirationDate", "HostName", "HostScope", "HostKeyId", "HostKeyType", "LoggedInProductId", "LoggedInProductEmsId", "LoggedInFeatures" }, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.LogoutAllFeaturesRequest), global::Velnonor.Licensing.Service.Library.Server.LogoutAllFeaturesRequest.Parser, new[]{ "Features" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.LogoutAllFeaturesReply), global::Velnonor.Licensing.Service.Library.Server.LogoutAllFeaturesReply.Parser, new[]{ "Success" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.LogoutAllProductsRequest), global::Velnonor.Licensing.Service.Library.Server.LogoutAllProductsRequest.Parser, new[]{ "Products" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.LogoutAllProductsReply), global::Velnonor.Licensing.Service.Library.Server.LogoutAllProductsReply.Parser, new[]{ "Success" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.LogoutAllRequest), global::Velnonor.Licensing.Service.Library.Server.LogoutAllRequest.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.LogoutAllReply), global::Velnonor.Licensing.Service.Library.Server.LogoutAllReply.Parser, new[]{ "Success" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.ShowManagerRequest), global::Velnonor.Licensing.Service.Library.Server.ShowManagerRequest.Parser, new[]{ "Page" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.ShowManagerReply), global::Velnonor.Licensing.Service.Library.Server.ShowManagerReply.Parser, new[]{ "Success", "UiStatus" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.IsFeatureLoggedInRequest), global::Velnonor.Licensing.Service.Library.Server.IsFeatureLoggedInRequest.Parser, new[]{ "Feature" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.IsFeatureLoggedInReply), global::Velnonor.Licensing.Service.Library.Server.IsFeatureLoggedInReply.Parser, new[]{ "IsLoggedIn" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.IsProductLoggedInRequest), global::Velnonor.Licensing.Service.Library.Server.IsProductLoggedInRequest.Parser, new[]{ "Product" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.IsProductLoggedInReply), global::Velnonor.Licensing.Service.Library.Server.IsProductLoggedInReply.Parser, new[]{ "LoggedInResult" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.LoggedInResultMsg), global::Velnonor.Licensing.Service.Library.Server.LoggedInResultMsg.Parser, new[]{ "State", "LoggedInFeatureIds", "NotLoggedInFeatureIds" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.IsManagerRunningRequest), global::Velnonor.Licensing.Service.Library.Server.IsManagerRunningRequest.Parser, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.IsManagerRunningReply), global::Velnonor.Licensing.Service.Library.Server.IsManagerRunningReply.Parser, new[]{ "IsConnectedToService" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.ForgetLoginAllFeaturesPreferenceRequest), global::Velnonor.Licensing.Service.Library.Server.ForgetLoginAllFeaturesPreferenceRequest.Parser, new[]{ "Features" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.ForgetLoginAllFeaturesPreferenceReply), global::Velnonor.Licensing.Service.Library.Server.ForgetLoginAllFeaturesPreferenceReply.Parser, new[]{ "Removed" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.ForgetLoginAnyProductPreferenceRequest), global::Velnonor.Licensing.Service.Library.Server.ForgetLoginAnyProductPreferenceRequest.Parser, new[]{ "Products" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Velnonor.Licensing.Service.Library.Server.ForgetLoginAnyProductPreferenceReply), global::Velnonor.Licensing.Service.Library.Server.ForgetLoginAnyProductPreferenceReply.Parser, new[]{ "Removed" }, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
