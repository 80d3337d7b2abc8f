using UnityEngine;

/// <summary>
///  拍照測量與特殊怪物的珍惜度
/// </summary>
public enum StageLevel { All, LV1, LV2, LV3 }
