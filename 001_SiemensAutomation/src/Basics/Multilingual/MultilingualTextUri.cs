using System;
using System.Collections.Generic;

namespace Siemens.Automation.Basics.Multilingual
{
   /// <summary>
   /// A parsed multilingual URI as <see cref="SerializableMultilingual.GetUri"/> writes it:
   /// "pe-mls://" host ["?" parameter ("&amp;" parameter)*], where the host is "res/assembly/type/id",
   /// "svc/service/entry", "txt/text" or "compound", and each parameter is an escaped URI itself.
   /// </summary>
   internal sealed class MultilingualTextUri
   {
      private const string s_Scheme = "pe-mls://";

      private readonly MultilingualTextType m_Type;
      private readonly string[] m_Host;
      private readonly IReadOnlyList<MultilingualTextUri> m_Parameters;

      private MultilingualTextUri(MultilingualTextType type, string[] host, IReadOnlyList<MultilingualTextUri> parameters)
      {
         m_Type = type;
         m_Host = host;
         m_Parameters = parameters;
      }

      /// <summary>
      /// Gets the kind of text the URI names.
      /// </summary>
      public MultilingualTextType Type
      {
         get { return m_Type; }
      }

      /// <summary>
      /// Gets the segments of the host part, the kind first.
      /// </summary>
      public IReadOnlyList<string> Host
      {
         get { return m_Host; }
      }

      /// <summary>
      /// Gets the parameter URIs.
      /// </summary>
      public IReadOnlyList<MultilingualTextUri> Parameters
      {
         get { return m_Parameters; }
      }

      /// <summary>
      /// Parses a multilingual URI.
      /// </summary>
      /// <exception cref="FormatException">The string is no multilingual URI.</exception>
      public static MultilingualTextUri Parse(string uri)
      {
         MultilingualStringProvider.ThrowIfNull("uri", uri);
         if (!uri.StartsWith(s_Scheme, StringComparison.Ordinal))
         {
            throw new FormatException(string.Format("'{0}' is no multilingual URI", uri));
         }
         string rest = uri.Substring(s_Scheme.Length);
         int query = rest.IndexOf('?');
         string hostPart = query < 0 ? rest : rest.Substring(0, query);
         string[] host = hostPart.Split('/');
         var parameters = new List<MultilingualTextUri>();
         if (query >= 0 && query < rest.Length - 1)
         {
            foreach (var parameter in rest.Substring(query + 1).Split('&'))
            {
               parameters.Add(Parse(Uri.UnescapeDataString(parameter)));
            }
         }
         MultilingualTextType type;
         int segments;
         switch (host[0])
         {
            case "res": type = MultilingualTextType.Resource; segments = 4; break;
            case "svc": type = MultilingualTextType.Service; segments = 3; break;
            case "txt": type = MultilingualTextType.PlainText; segments = 2; break;
            case "compound": type = MultilingualTextType.Compound; segments = 1; break;
            default: type = MultilingualTextType.Invalid; segments = 1; break;
         }
         if (host.Length != segments || (type == MultilingualTextType.Compound && parameters.Count < 2))
         {
            throw new FormatException(string.Format("'{0}' is no complete multilingual URI", uri));
         }
         return new MultilingualTextUri(type, host, parameters);
      }
   }
}
