/// <summary>
/// Declares a resettable byte engine fed by SetInput and read back through GetOutput,
/// GetOutputLength or Process.
/// </summary>
internal interface ICompressionEngine
{
    void Reset();
    void SetInput(byte[] buffer, int offset, int count);
    int GetOutput(byte[] buffer, int offset);
    int GetOutputLength();

    void Process(byte[] input, int inputOffset, int inputCount, byte[] output, int outputOffset,
        ref byte[] result);
}
