/*
 * Attribute for properties and fields that carries a JsonIgnoreWhen value in Usage, by default
 * both Serializing and Deserializing.
 */
using System;

namespace Alsanor.LitJSON {
  [AttributeUsage (AttributeTargets.Property | AttributeTargets.Field)]
  public class JsonIgnore : Attribute {
    public JsonIgnore (JsonIgnoreWhen usage = JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing) {
      Usage = usage;
    }
    public JsonIgnoreWhen Usage {
      get;
      private set;
    }
  }
}
