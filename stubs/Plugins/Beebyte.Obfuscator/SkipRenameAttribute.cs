// Stand-in for the Beebyte obfuscator's SkipRename attribute: it marks members whose names must stay; nothing is obfuscated here.
using System;

namespace Beebyte.Obfuscator
{
    [AttributeUsage(AttributeTargets.All)]
    public class SkipRenameAttribute : Attribute { }
}
