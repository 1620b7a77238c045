/// <summary>
/// スライススプライト用。操作はスプライトと同じ。
/// </summary>
public class tk2dSlicedController : tk2dSpriteController
{
}
