/*
 * Static helpers for a game built on XNA and Farseer physics. Two contact checks walk a Body's
 * contact list and decide, from the collision category of the other body's first fixture, whether
 * the body stands on something or touches something. The remaining helpers convert the four-way
 * Directs value into a rotated or opposite direction, a grid offset, a unit vector, degrees,
 * radians or a 0–3 index, and back again. One more helper tests whether an angle lies in a range.
 * No state is shared: every method reads only its arguments and the physics state they point to.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Common;
using FarseerPhysics.Factories;
using Microsoft.Xna.Framework.Content;

namespace Zalvavo
{
    static class Tool
    {
        /// <summary>
        /// ジェスチャーの判定テスト
        /// </summary>
        /// <param name="g"></param>
        public static void JudgeTest(GestureType g)
        {
            switch (g)
            {
                case GestureType.FreeDrag:
                    break;
                case GestureType.Tap:
                    break;
                case GestureType.DoubleTap:
                    break;
                case GestureType.Hold:
                    break;
                case GestureType.HorizontalDrag:
                    break;
                case GestureType.Flick:
                    break;
            }
        }

        /// <summary>
        /// 足場判定
        /// </summary>
        /// <param name="body"></param>
        /// <returns></returns>
        public static bool JudgeIsGrounded(Body body,bool preIsGrounded,bool enemyInclude)
        {
            // Walks every contact edge of the body and returns true at the first one that
            // qualifies, so the order of the list does not change the result; an empty list falls
            // through to false.
            for (ContactEdge c = body.ContactList; c != null; c = c.Next)
            {
                FixedArray2<Vector2> arr;
                Vector2 normal = Vector2.Zero;
                // The manifold gives up to two world contact points, and only the first, arr[0],
                // is read below.
                c.Contact.GetWorldManifold(out normal, out arr);
                // With enemyInclude the accepted categories are Cat1, Cat2, Cat5, Cat6 and Cat7;
                // without it, only Cat5, Cat6 and Cat7 count as ground.
                if (enemyInclude)//敵オブジェクトを足場に含める
                {
                    // Only FixtureList[0] of the other body is tested, and the comparison is exact
                    // equality on a flags value. A fixture carrying combined categories such as
                    // Cat5|Cat6 does not match any single one of them.
                    if (c.Other.FixtureList[0].CollisionCategories == Category.Cat6 || c.Other.FixtureList[0].CollisionCategories == Category.Cat5 || c.Other.FixtureList[0].CollisionCategories == Category.Cat7
                        || c.Other.FixtureList[0].CollisionCategories == Category.Cat2 || c.Other.FixtureList[0].CollisionCategories == Category.Cat1)
                    {
                        // Down maps to +Y in DirectToPoint, so a contact point with a larger Y
                        // than the body's center lies beneath it. For example, a body at Y 2.0
                        // with a contact at Y 2.5 passes, while a contact at Y 1.5 above it does
                        // not.
                        if (body.Position.Y < arr[0].Y)
                        {
                            // A listed contact whose IsTouching is false still counts when
                            // preIsGrounded is set, so a body that was grounded on the previous
                            // check keeps that state as long as the contact stays in the list.
                            if (c.Contact.IsTouching || preIsGrounded)
                            {
                                return true;
                            }
                        }
                    }
                }
                else//敵オブジェクトを足場に含めない
                {
                    if (c.Other.FixtureList[0].CollisionCategories == Category.Cat6 || c.Other.FixtureList[0].CollisionCategories == Category.Cat5 || c.Other.FixtureList[0].CollisionCategories == Category.Cat7)
                    {
                        if (body.Position.Y < arr[0].Y)
                        {
                            if (c.Contact.IsTouching || preIsGrounded)
                            {
                                return true;
                            }
                        }
                    }
                }


            }
            // Reached when no contact lies below the body in an accepted category.
            return false;
        }



        /// <summary>
        /// 横判定
        /// </summary>
        /// <param name="body"></param>
        /// <returns></returns>
        public static bool JudgeIsTouching(Body body)
        {
            // Accepts Cat2, Cat4 and Cat6 but tests no contact position. A touching contact
            // anywhere around the body counts, including a Cat6 surface beneath it.
            for (ContactEdge c = body.ContactList; c != null; c = c.Next)
            {
                if (c.Other.FixtureList[0].CollisionCategories == Category.Cat6 || c.Other.FixtureList[0].CollisionCategories == Category.Cat2 || c.Other.FixtureList[0].CollisionCategories == Category.Cat4)
                {
                    if (c.Contact.IsTouching)
                    {
                        return true;
                    }
                }

            }
            return false;
        }


        private static void Swap<T>(ref T lhs, ref T rhs){
            T temp = lhs;
            lhs = rhs;
            rhs = temp;
        }


        /// <summary>
        /// Directsを左周りに回転させたdirectを返す
        /// </summary>
        /// <param name="direct"></param>
        /// <returns></returns>
        public static Directs LastDirect(Directs direct)
        {
            // Rotates counterclockwise as seen with Y pointing down: Right→Up→Left→Down→Right.
            // Applying NextDirect to the result gives back the input for the four cardinals.
            if (direct == Directs.Right)
            {
                return Directs.Up;
            }
            else if (direct == Directs.Left)
            {
                return Directs.Down;
            }
            else if (direct == Directs.Up)
            {
                return Directs.Left;
            }
            else if (direct == Directs.Down)
            {
                return Directs.Right;
            }
            // Any value other than the four cardinals returns Left.
            return Directs.Left;
        }


        /// <summary>
        /// Directeを右周りに回転させたdirectを返す
        /// </summary>
        /// <param name="direct"></param>
        /// <returns></returns>
        public static Directs NextDirect(Directs direct)
        {
            // Rotates clockwise: Right→Down→Left→Up→Right. This is the inverse of LastDirect;
            // other values return Left.
            if (direct == Directs.Right)
            {
                return Directs.Down;
            }
            else if (direct == Directs.Left)
            {
                return Directs.Up;
            }
            else if (direct == Directs.Up)
            {
                return Directs.Right;
            }
            else if (direct == Directs.Down)
            {
                return Directs.Left;
            }
            return Directs.Left;
        }

        /// <summary>
        /// Directと逆のデータを返す
        /// </summary>
        /// <param name="direct"></param>
        /// <returns></returns>
        public static Directs Reverse(Directs direct)
        {
            // Swaps Right with Left and Up with Down; any other value returns Left.
            if (direct == Directs.Right)
            {
                return Directs.Left;
            }
            else if (direct == Directs.Left)
            {
                return Directs.Right;
            }
            else if (direct == Directs.Up)
            {
                return Directs.Down;
            }
            else if (direct == Directs.Down)
            {
                return Directs.Up;
            }
            return Directs.Left;
        }

        /// <summary>
        /// 箱状の体
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        /// <param name="dir">上下左右のみ</param>
        /// <returns></returns>
        public static Rectangle BoxToSourceRectangle(int w,int h,Directs dir)
        {
            // Up and Down swap w and h because the box is turned a quarter turn. For example, w=2
            // and h=1 facing Up gives width 54 and height 108, while the same box facing Left or
            // Right gives width 108 and height 54. Any value other than Up or Down takes the
            // unswapped branch.
            if (dir == Directs.Up)
            {
                return new Rectangle(0, 0, 54 * h, 54 * w);
            }
            else if (dir == Directs.Down)
            {
                return new Rectangle(0, 0, 54 * h, 54 * w);
            }
            else if (dir == Directs.Left)
            {
                return new Rectangle(0, 0, 54 * w, 54 * h);
            }
            else
            {
                return new Rectangle(0, 0, 54 * w, 54 * h);
            }
        }

        /// <summary>
        /// RGBすべてが同じ値の色を返す
        /// </summary>
        /// <param name="layer"></param>
        /// <returns></returns>
        public static Color SingleColor(float layer)
        {
            // The float Color constructor takes components from 0 to 1, so a layer of 0.5 gives a
            // mid grey.
            return new Color(layer, layer, layer);
        }

        /// <summary>
        /// Directを二次元方向に変換します
        /// </summary>
        /// <param name="direct"></param>
        /// <returns></returns>
        public static Point DirectToPoint(Directs direct)
        {
            // Grid offset with Y growing downward, so Down is (0,1). Any other value leaves (0,0).
            Point dir = Point.Zero;
            if (direct == Directs.Down)
            {
                dir = new Point(0,1);
            }
            else if (direct == Directs.Up)
            {
                dir = new Point(0,-1);
            }
            else if (direct == Directs.Right)
            {
                dir = new Point(1, 0);
            }
            else if (direct == Directs.Left)
            {
                dir = new Point(-1, 0);
            }
            return dir;
        }

        /// <summary>
        /// Directの方向ベクトルをもとめる
        /// </summary>
        /// <param name="direct"></param>
        /// <returns></returns>
        public static Vector2 DirectToUnitVector(Directs direct)
        {
            // Same mapping as DirectToPoint but as floats; any value other than the four cardinals
            // yields the zero vector.
            Vector2 vec = Vector2.Zero;
            if (direct == Directs.Down)
            {
                vec = new Vector2(0, 1);
            }
            else if (direct == Directs.Up)
            {
                vec = new Vector2(0, -1);
            }
            else if (direct == Directs.Right)
            {
                vec = new Vector2(1, 0);
            }
            else if (direct == Directs.Left)
            {
                vec = new Vector2(-1,0);
            }
            return vec;
        }


        /// <summary>
        /// Directを方向ベクトルにする（degreeは使用しない）
        /// </summary>
        /// <param name="direct"></param>
        /// <returns></returns>
        public static Vector2 DirectToUnitVector(Directs direct,float degree)
        {
            // The degree argument is never read, so the result always equals that of the
            // one-argument overload.
            Vector2 vec = Vector2.Zero;
            if (direct == Directs.Down)
            {
                vec = new Vector2(0, 1);
            }
            else if (direct == Directs.Up)
            {
                vec = new Vector2(0, -1);
            }
            else if (direct == Directs.Right)
            {
                vec = new Vector2(1, 0);
            }
            else if (direct == Directs.Left)
            {
                vec = new Vector2(-1,0);
            }
            return vec;
        }



        /// <summary>
        /// Directの角度を0～360°で求める
        /// </summary>
        /// <param name="direct"></param>
        /// <returns></returns>
        public static float DirectToDegree(Directs direct)
        {
            // Angles run clockwise on a Y-down screen, so Down is 90 and Up is 270. Any other
            // value returns 0, the same as Right.
            float degree = 0;
            if (direct == Directs.Down)
            {
                degree = 90f;
            }
            else if (direct == Directs.Up)
            {
                degree = 270f;
            }
            else if (direct == Directs.Right)
            {
                degree = 0;
            }
            else if (direct == Directs.Left)
            {
                degree = 180f;
            }
            return degree;
        }


        /// <summary>
        /// Directの角度を上下反転させた角度を0～360°で求める
        /// </summary>
        /// <param name="direct"></param>
        /// <returns></returns>
        public static float DirectToReverseDirectDegree(Directs direct)
        {
            // Mirrors the vertical directions of DirectToDegree: Up becomes 90 and Down becomes
            // 270, while Right stays 0 and Left stays 180.
            float degree = 0;
            if (direct == Directs.Down)
            {
                degree = 270f;
            }
            else if (direct == Directs.Up)
            {
                degree = 90f;
            }
            else if (direct == Directs.Right)
            {
                degree = 0;
            }
            else if (direct == Directs.Left)
            {
                degree = 180f;
            }
            return degree;
        }

        /// <summary>
        /// Directの角度を-180~180の角度で求める
        /// </summary>
        /// <param name="direct"></param>
        /// <returns></returns>
        public static float DirectToDegreeWithSign(Directs direct)
        {
            // Up is written as -90 rather than 270, so results fall in the range -90 to 180
            // instead of 0 to 270.
            float degree = 0;
            if (direct == Directs.Down)
            {
                degree = 90f;
            }
            else if (direct == Directs.Up)
            {
                degree = -90f;
            }
            else if (direct == Directs.Right)
            {
                degree = 0;
            }
            else if (direct == Directs.Left)
            {
                degree = 180f;
            }
            return degree;
        }


        /// <summary>
        /// Directたんをラジアンに
        /// </summary>
        /// <param name="direct"></param>
        /// <returns></returns>
        public static float DirectToRadian(Directs direct)
        {
            // Uses the same degrees as DirectToDegree before converting, so Up gives 270°, which
            // is about 4.712 radians.
            float degree = 0;
            if (direct == Directs.Down)
            {
                degree = 90f;
            }
            else if (direct == Directs.Up)
            {
                degree = 270f;
            }
            else if (direct == Directs.Right)
            {
                degree = 0;
            }
            else if (direct == Directs.Left)
            {
                degree = 180f;
            }
            return MathHelper.ToRadians(degree);
        }

        /// <summary>
        /// ディレクドをログナンバーに
        /// </summary>
        /// <param name="direct"></param>
        /// <returns></returns>
        public static int DirectToLogNumber(Directs direct)
        {
            // The index order Left 0, Up 1, Right 2, Down 3 follows NextDirect, so (i+1)%4 is the
            // clockwise neighbour. LogNumberToDirect reverses this mapping, and any other value
            // returns 0.
            int i = 0;
            if (direct == Directs.Down)
            {
                i = 3;
            }
            else if (direct == Directs.Up)
            {
                i = 1;
            }
            else if (direct == Directs.Right)
            {
                i = 2;
            }
            else if (direct == Directs.Left)
            {
                i = 0;
            }
            return i;
        }

        /// <summary>
        /// 角度が範囲内にあるかどうか
        /// </summary>
        /// <param name="degree"></param>
        /// <param name="upBound"></param>
        /// <param name="lowBound"></param>
        /// <returns></returns>
        public static bool IsDegreeInBound(float degree, float upBound, float lowBound)
        {
            // Whole turns are removed by integer truncation. For example, 725.5 gives
            // (int)725.5/360 = 2, so 720 is subtracted and 5.5 is left. Exactly 360 is left
            // unchanged, and values between -360 and 360 pass through untouched.
            if (degree > 360f)
            {
                degree -= (int)degree / 360 * 360;
            }
            else if(degree < -360f)
            {
                // (int)degree / -360 is positive here, so whole turns are added back. For example,
                // -725 gives 2*360 = 720, leaving -5.
                degree += (int)degree / -360 * 360;
            }

            // Tests both the angle and its equivalent one turn away against the inclusive range,
            // so bounds may be given in 0–360 or -180–180 form. For example, 350 against -20..20
            // passes through 350-360 = -10, and -90 against 260..280 passes through 270. Note that
            // the parameters come in the order upBound, then lowBound, and a range with lowBound
            // above upBound never matches.
            if (degree >= 0f)
            {
                if ((degree >= lowBound && degree <= upBound) || (degree - 360f >= lowBound && degree - 360f <= upBound))
                {
                    return true;
                }
            }
            else
            {
                if ((degree >= lowBound && degree <= upBound) || (degree + 360f >= lowBound && degree + 360f <= upBound))
                {
                    return true;
                }
            }
            return false;
        }

        public static Directs LogNumberToDirect(int i)
        {
            // Inverse of DirectToLogNumber. Any integer other than 0 to 3 returns Left, the same
            // as 0.
            if (i == 3)
            {
                return Directs.Down;
            }
            else if (i == 1)
            {
                return Directs.Up;
            }
            else if (i == 2)
            {
                return Directs.Right;
            }
            else if (i == 0)
            {
                return Directs.Left;
            }
            return Directs.Left;
        }
    }
}
