// Stand-in: namespaces that src only names in using lines (a namespace needs a type to exist).
namespace Spine { internal class Namespace { } }
namespace Vectrosity { internal class Namespace { } }
namespace SimpleJSON { internal class Namespace { } }
