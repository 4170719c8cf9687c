/// <summary>
/// The processor signature that <see cref="NativeInterop.TryGetSignature"/> reads.
/// </summary>
internal class ProcessorIdentificationResult
{
    internal int Id { get; set; }
}
