// Stand-in for the Krypton Toolkit (ComponentFactory.Krypton.Toolkit), a WinForms control suite
// that no registry here serves. Report_Generator.CompressionSingleTestReport.cs imports its
// namespace and uses nothing from it, so the namespace alone is declared here and compiled into
// ZaltaDor.
namespace ComponentFactory.Krypton.Toolkit
{
}
