// The SDK namespaces that MakeupViewController imports. TransformKit's extensions serve both call
// forms, so these namespaces hold nothing of their own.
namespace ZwUnitySdk.Util { static class Namespace { } }
namespace ZwUnitySdk.Unity { static class Namespace { } }
namespace ZwUnitySdk.Component { static class Namespace { } }
