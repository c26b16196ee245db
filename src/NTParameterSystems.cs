/*
 * The namespace of the parameter editing helpers. The inspector-side types are not part of the
 * game's scripts, but StateProcess_MultipleProcessesParameters still names the namespace.
 */
namespace NTParameterSystems
{
}
