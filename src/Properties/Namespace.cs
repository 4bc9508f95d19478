// Declares the namespace TormeVo.WpfApp.Properties, which the views import.
namespace TormeVo.WpfApp.Properties
{
}
