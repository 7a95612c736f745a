using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace BelleVan.BelleVanCode.Util;

[JsonSourceGenerationOptions(PropertyNamingPolicy = JsonKnownNamingPolicy.CamelCase)]
[JsonSerializable(typeof(Dictionary<string, string>))]
internal partial class SourceGenerationContext : JsonSerializerContext;
