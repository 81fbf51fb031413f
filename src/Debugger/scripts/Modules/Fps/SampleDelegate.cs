namespace Lorrorio.Unity.Debugger.Modules.Fps
{
    public delegate void SampleDelegate(float fps);
}
