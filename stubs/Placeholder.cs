// Stand-in placeholder: the stubs project holds the engine and outside libraries; this file marks the empty start.
namespace Stubs { internal static class Placeholder { } }
