/*
 * Plain data holders for a parsed INF file. A section has a name, its directives and its strings,
 * and a directive has a name and its values. Each object keeps the DriverInf it belongs to; the
 * service-binary directive subclass adds nothing beyond its base type.
 */
using System.Collections.Generic;

namespace Cytebex.DriverHound.DriverManagement
{
    public class DriverInfDirective
    {
        protected DriverInf _parent;
        public string DirectiveName = string.Empty;
        public List<string> DirectiveValues = new List<string>();

        public DriverInfDirective(DriverInf parent)
        {
            _parent = parent;
        }
    }

    public class ServiceBinaryDriverInfDirective : DriverInfDirective
    {
        public ServiceBinaryDriverInfDirective(DriverInf parent)
            : base(parent)
        {
        }
    }

    public class DriverInfSection
    {
        protected DriverInf _parent;
        public string Name = string.Empty;
        public List<DriverInfDirective> Directives = new List<DriverInfDirective>();
        public List<DriverInfString> Strings = new List<DriverInfString>();

        public DriverInfSection(DriverInf parent)
        {
            _parent = parent;
        }
    }
}
