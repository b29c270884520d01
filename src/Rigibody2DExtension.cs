/*
 * Presets for a Rigidbody2D's constraints mask. Every method assigns the whole mask rather than
 * adding flags, so each call replaces the earlier lock. For example, ConstraintsX followed by
 * Constraints_Rotation leaves X free again.
 */
using UnityEngine;
/// <summary>
/// 刚体冻结
/// </summary>
public static class Rigibody2DExtension
{
    /// <summary>
    /// x速度冻结
    /// </summary>
    /// <param name="rigidbody">变化对象</param>
    public static void Constraints_X(this Rigidbody2D rigidbody)
    {
        // The complement sets every flag except FreezePositionX, so Y position and rotation are
        // frozen and only X can move.
        rigidbody.constraints = ~RigidbodyConstraints2D.FreezePositionX;
    }
    public static void ConstraintsX(this Rigidbody2D rigidbody)
    {
        // Freezes only X, the reverse of Constraints_X.
        rigidbody.constraints = RigidbodyConstraints2D.FreezePositionX;
    }

    /// <summary>
    /// y速度冻结
    /// </summary>
    /// <param name="rigidbody">变化对象</param>
    public static void Constraints_Y(this Rigidbody2D rigidbody)
    {
        // Complement of the Y flag: X and rotation are frozen, and only Y moves.
        rigidbody.constraints = ~RigidbodyConstraints2D.FreezePositionY;
    }
    public static void ConstraintsY(this Rigidbody2D rigidbody)
    {
        rigidbody.constraints = RigidbodyConstraints2D.FreezePositionY;
    }

    /// <summary>
    /// xy速度冻结
    /// </summary>
    /// <param name="rigidbody">变化对象</param>
    public static void Constraints_XY(this Rigidbody2D rigidbody)
    {
        // FreezePosition combines both axis flags, leaving rotation free.
        rigidbody.constraints = RigidbodyConstraints2D.FreezePosition;
    }

    /// <summary>
    /// 角速度冻结
    /// </summary>
    /// <param name="rigidbody">变化对象</param>
    public static void Constraints_Rotation(this Rigidbody2D rigidbody)
    {
        rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
    }
    /// <summary>
    /// 所有冻结
    /// </summary>
    /// <param name="rigidbody">变化对象</param>
    public static void Constraints_All(this Rigidbody2D rigidbody)
    {
        rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
    }
    /// <summary>
    /// 解冻所有
    /// </summary>
    public static void Constraints_NoAll(this Rigidbody2D rigidbody)
    {
        rigidbody.constraints = RigidbodyConstraints2D.None;
    }
}
