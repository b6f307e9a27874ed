// Stand-in for DevComponents DotNetBar, a commercial Windows Forms suite that no served package holds.
// src/M2_Menu.cs only names these namespaces in its usings and calls none of their members, so the
// stand-in declares the namespaces and nothing else.
namespace DevComponents.DotNetBar
{
}

namespace DevComponents.DotNetBar.SuperGrid
{
}
