/*
 * Static helpers that look up values by bar diameter, split a length into a list of spacings, and
 * split a count of blocks into group sizes. The BJ methods take a length and a target spacing and
 * differ in where the leftover length goes: BJ1 shares it evenly, BJ2 puts it in a final entry,
 * BJ3 spreads it over trailing spacings, and BJ4 halves it between the two ends. BG0_1, BG0_2, BG1
 * and BG2 match BGFunction and can be passed to BG, which turns their group sizes into boundary
 * positions through BG_ASSIST. DivdePoisiton and DivedePosition pick evenly stepped entries from
 * an array of positions.
 */
using System;
using System.Drawing;
using System.Diagnostics;

namespace CalveFen.DesignTool {
  using CalveFen.GeoObject;
  public static class Design {
    /// <summary>
    /// Type 1 returns diameter unchanged for any diameter. Type 2 adds a per-diameter offset for
    /// even diameters 10 through 32 and throws for any other diameter, so WD(16, 2) is 18. Any
    /// other type throws before the diameter is checked.
    /// </summary>
    public static float WD(int diameter, int type) {
      if (type != 1 && type != 2) {
        throw new Exception("WD type must 1 or 2.");
      }

      if (type == 1) return diameter;

      float result = diameter;
      switch (diameter) {
        case 10: result = diameter + 0.5f; break;
        case 12: result = diameter + 1.5f; break;
        case 14: result = diameter + 1.5f; break;
        case 16: result = diameter + 2f; break;
        case 18: result = diameter + 2f; break;
        case 20: result = diameter + 2f; break;
        case 22: result = diameter + 2f; break;
        case 24: result = diameter + 2f; break;
        case 26: result = diameter + 2.5f; break;
        case 28: result = diameter + 2.5f; break;
        case 30: result = diameter + 2.5f; break;
        case 32: result = diameter + 2.5f; break;
        default: throw new Exception("diameter not valid");
      }

      return result;
    }


    /// <summary>
    /// Table lookup; a diameter that is not listed throws, so the starting value of 0 is never
    /// returned.
    /// </summary>
    public static float SteelBarUnitWeight(int diameter) {
      float result = 0f;
      switch (diameter) {
        case 5: result = 0.154f; break;
        case 6: result = 0.222f; break;
        case 8: result = 0.396f; break;
        case 10: result = 0.617f; break;
        case 12: result = 0.888f; break;
        case 14: result = 1.208f; break;
        case 16: result = 1.58f; break;
        case 18: result = 1.998f; break;
        case 20: result = 2.466f; break;
        case 22: result = 2.98f; break;
        case 24: result = 3.551f; break;
        case 26: result = 4.17f; break;
        case 28: result = 4.833f; break;
        case 30: result = 5.549f; break;
        case 32: result = 6.31f; break;
        default: throw new Exception("diameter not valid");
      }
      return result;
    }

    /// <summary>
    /// The count is length / ys plus 0.5, passed to Convert.ToInt32, which rounds to the nearest
    /// integer with ties going to even. For 1000 and 300, 3.33 + 0.5 rounds to 4, giving four
    /// spacings of 250; an exact ratio of 3 becomes 3.5 and also rounds to 4.
    /// </summary>
    public static float[] BJ1(float length, float ys) {
      if (length < 0f || ys <= 0f)
        throw new Exception("length,ys not valid");

      int count = Convert.ToInt32(length / ys + 0.5);
    
      // The count is 0 only when length is 0, and the result is then the single entry [length]
      // rather than an empty array.
      if (count == 0) {
        float[] result2 = new float[1];
        result2[0] = length;
        return result2;
      }
      
      float[] result = new float[count];
      // Every entry is length / count, so the entries add up to length, apart from float rounding.
      for (int i = 0; i < count; i++)
        result[i] = length / (float)count;

      return result;
    }

    public static float[] BJ1(float length, float ys, float min, float max) {
      throw new Exception("BJ1");
    }

    /// <summary>
    /// Lays out full spacings of s and puts the leftover in one final entry. The number of full
    /// spacings starts at length / s rounded to the nearest integer, so the leftover can be
    /// negative: 1100 with s 300 starts at 4 spacings with a leftover of -100.
    /// </summary>
    public static float[] BJ2(float length, float s, float min) {
      if (length < 0f || s <= 0f)
        throw new Exception("length,s not valid");

      // min must not exceed s, because the leftover is compared with min below.
      if (min > s)
        throw new Exception("min less than s");

      int count = Convert.ToInt32(length / s);
      // A count of 0 means length is at most half of s, so the whole length becomes the single
      // entry.
      if (count == 0) {
        float[] temp = new float[1];
        temp[0] = length - count * s;
        return temp;
      }
      float r_result;
      System.Collections.Generic.List<float> result = new System.Collections.Generic.List<float>();
      if (length - count * s == 0) {
        for (int i = 0; i < count; i++)
          result.Add(s);
        return result.ToArray();
      }

      // A leftover under min, including a negative one, takes back one full spacing. 1000 with s
      // 300 and min 150 leaves 100 and gives [300, 300, 400]; 1100 leaves -100 and gives [300,
      // 300, 300, 200].
      if (length - count * s < min) {
        count--;
      }
      r_result = length - count * s;

      for (int i = 0; i < count; i++)
        result.Add(s);
      result.Add(r_result);

      return result.ToArray();
    }

    /// <summary>
    /// Spreads the leftover y over the last c spacings, each of which becomes s + y / c. For example,
    /// 1000 with s 300 and min 200 gives y = 100 and c = 1, so the result is [300, 300, 400]. When
    /// c is not smaller than picker, it falls back to equal spacings through BJ1.
    /// </summary>
    public static float[] BJ3(float length, float s, float min) {
      if (length < 0f || s <= 0f)
        throw new Exception("length,s not valid");

      if (min > s)
        throw new Exception("min less than s");

      // picker is length / s rounded to the nearest integer, so y can be negative: 1100 with s 300
      // gives picker 4 and y -100.
      int picker = Convert.ToInt32(length / s);
      System.Collections.Generic.List<float> result = new System.Collections.Generic.List<float>();
      float y = length - picker * s;
      if (y == 0) {
        for (int i = 0; i < picker; i++)
          result.Add(s);
        return result.ToArray();
      } else {
        if (s == min) {
          int i = 0;
          for (; i < picker - 1; i++)
            result.Add(s);
          for (; i < picker; i++)
            result.Add(s + y);
        }

        // c is the number of trailing spacings that share y, scaled by how far s may shrink to
        // min.
        int c = Math.Max(1, Math.Abs(Convert.ToInt32(y / (s - min))));

        // With a negative y the trailing spacings shrink instead of growing: 1100 with s 300 and
        // min 200 gives c 1 and the result [300, 300, 300, 200].
        if (picker > c) {
          int i = 0;
          for (; i < picker - c; i++)
            result.Add(s);
          for (; i < picker; i++)
            result.Add(s + y / c);
        } else {
          // nCount equals picker, and raising it to 1 keeps the division away from zero when
          // length is under half of s. BJ1 then receives length / nCount as its target spacing:
          // 700 with s 300 and min 250 gives picker 2 and c 2, so BJ1(700, 350) returns [350,
          // 350].
          int nCount = Convert.ToInt32(length / s);
          if (nCount == 0)
            nCount++;
          return BJ1(length, length / nCount);
        }
        return result.ToArray();
      }
    }

    /// <summary>
    /// Forwards to the three-argument BJ4, which takes no max.
    /// </summary>
    public static float[] BJ4(float length, float s, float min, float max) {
      return BJ4(length, s, min);
    }
    /// <summary>
    /// Puts whole spacings of s in the middle and splits the leftover into two equal end entries,
    /// which come first and last. Starting from length / s rounded to the nearest integer, each
    /// pass of the loop drops one spacing and adds s / 2 to each end until an end reaches min.
    /// </summary>
    public static float[] BJ4(float length, float s, float min) {
      if (length < 0f || s <= 0f)
        throw new Exception("length,s not valid");

      if (min > s)
        throw new Exception("min less than s");

      int count = Convert.ToInt32(length / s);
      float pick = (length - count * s) * 0.5f;
      System.Collections.Generic.List<float> result = new System.Collections.Generic.List<float>();
      // When length is at most half of s the count is 0, and the result is two halves of length.
      if (count == 0) {
        result.Add(pick);
        result.Add(pick);
        return result.ToArray();
      }
      // 1000 with s 300 and min 100 starts at count 3 with ends of 50, then drops to count 2 with
      // ends of 200, giving [200, 300, 300, 200]. For 1100 the ends start at -50 and the result is
      // [100, 300, 300, 300, 100].
      while ((length - count * s) * 0.5 < min && count > 0) {
        count--;
        pick += s * 0.5f;
      }
      result.Add(pick);
      for (int i = 1; i < count + 1; i++)
        result.Add(s);
      result.Add(pick);

      return result.ToArray();
    }

    /// <summary>
    /// Keeps position[0], then the entry at each running total of column, so positions p0 to p5
    /// with column [2, 3] give [p0, p2, p5]. The asserts require at least one position and group
    /// sizes that add up to Length - 1, which makes the last boundary the last position.
    /// </summary>
    public static float[] BG_ASSIST(float[] position, int[] column) {
      Debug.Assert(position.Length > 0);
      Debug.Assert(position.Length - 1 == Math2.sum(column));

      System.Collections.Generic.List<float> result = new System.Collections.Generic.List<float>();

      result.Add(position[0]);

      int sum = 0;
      for (int i = 0; i < column.Length; i++) {
        sum += column[i];
        result.Add(position[sum]);
      }
      return result.ToArray();
    }


    /// <summary>
    /// The block count passed to bf is the number of gaps between positions. BG_ASSIST then turns
    /// the group sizes that bf returns into the boundaries.
    /// </summary>
    public static float[] BG(float[] position, int k, BGFunction bf) {
      int[] column = bf(position.Length - 1, k);
      return BG_ASSIST(position, column);
    }

    /// <summary>
    /// Each BG method below returns group sizes that add up to block, which is what BG_ASSIST
    /// asserts.
    /// </summary>
    public delegate int[] BGFunction(int block, int k);

    // <= k rule
    public static int[] BG0_1(int blocks, int k) {
      if (blocks < 0 || k <= 0)
        throw new Exception("blocks,k not valid");

      int count = blocks / k;
      int remainder = blocks - count * k;

      System.Collections.Generic.List<int> r = new System.Collections.Generic.List<int>();
      if (remainder == 0) {
        for (int i = 0; i < count; i++)
          r.Add(k);
        return r.ToArray();
      } else if (count == 0) {
        r.Add(remainder);
        return r.ToArray();
      } else {
        if (k - remainder < 0)
          throw new Exception("blocks,k not valid");
        if (remainder < k - remainder && count > 0) {
          count--;
          remainder += k;
        }
        for (int i = 0; i < count; i++)
          r.Add(k);
        r.Add(remainder);
      }
      return r.ToArray();
    }

    //平分
    public static int[] BG0_2(int blocks, int k) {
      if (blocks < 0 || k <= 0)
        throw new Exception("blocks,k not valid");

      int count = blocks / k;
      int remainder = blocks - count * k;

      System.Collections.Generic.List<int> r = new System.Collections.Generic.List<int>();
      if (remainder == 0) {
        for (int i = 0; i < count; i++)
          r.Add(k);
        return r.ToArray();
      } else if (count == 0) {
        r.Add(blocks);
        return r.ToArray();
      } else {
        if (remainder < k - remainder) {
          count--;
          remainder += k;
        }
      
        int a = count / 2;
        int b = count - a;

        for (int i = 0; i < a; i++)
          r.Add(k);
        
        r.Add(remainder);

        for (int i = 0; i < b; i++)
          r.Add(k);
      }
      return r.ToArray();
    }

    // 1 rule
    public static int[] BG1(int blocks, int k) {
      if (blocks < 0 || k <= 0)
        throw new Exception("blocks,k not valid");

      System.Collections.Generic.List<int> r = new System.Collections.Generic.List<int>();

      int count = blocks / k;
      int remainder = blocks % k;

      if (remainder == 0) {
        for (int i = 0; i < count; i++)
          r.Add(k);
        return r.ToArray();
      } else if (count == 0) {
        r.Add(blocks);
        return r.ToArray();
      } else {
        if (count % 2 == 0) {
          count = count / 2;
        } else {
          count = (count - 1) / 2;
          remainder += k;
        }

        if (remainder == 0) {
          for (int i = 0; i < count * 2; i++)
            r.Add(k);
          return r.ToArray();
        }

        int add = k;
        // For k of 2 or more the search reaches i = 1, which divides anything, so the middle
        // pieces always add up to remainder. For 19 blocks with k 6 the middle is 7, and the
        // result is 6, then seven groups of 1, then 6.
        for (int i = k - 1; i > 0; i--) {
          if (remainder % i == 0) {
            add = i;
            break;
          }
        }

        int addC = add;
        int rC = remainder / addC;

        for (int i = 0; i < count; i++)
          r.Add(k);
        for (int i = 0; i < rC; i++)
          r.Add(addC);
        for (int i = 0; i < count; i++)
          r.Add(k);
      }

      return r.ToArray();
    }


    // 2 rule
    public static int[] BG2(int blocks, int k) {
      if (blocks < 0 || k <= 0)
        throw new Exception("blocks,k not valid");

      System.Collections.Generic.List<int> r = new System.Collections.Generic.List<int>();

      int count = blocks / k;
      int remainder = blocks % k;

      if (remainder == 0) {
        for (int i = 0; i < count; i++)
          r.Add(k);
        return r.ToArray();
      } else {
        if (count == 0 || count == 1) {
          int[] tempR = new int[1];
          tempR[0] = blocks;
          return tempR;
        } else if (count == 2) {
          return divide3(blocks);
        } else {
          // t full groups go on each side, which leaves a middle strictly between 2k and 4k. 18
          // blocks with k 4 give t 1 and a middle of 10, so the result is [4, 3, 4, 3, 4].
          int t = count / 2;
          t--;

          remainder = blocks - t * 2 * k;
          int[] re3 = divide3(remainder);


          for (int i = 0; i < t; i++)
            r.Add(k);

          r.AddRange(re3);

          for (int i = 0; i < t; i++)
            r.Add(k);

          // An even middle below 2k + k / 4 becomes two equal halves. An even middle above 2k + 3k
          // / 4 becomes four parts, with any odd unit going to the outer two. Any other middle
          // keeps the divide3 split built above. 14 blocks with k 4 give t 0 and a middle of 14,
          // which is above 11, so c2 is 7 and the result is [4, 3, 3, 4].
          if (remainder % 2 == 0 && remainder < 2 * k + k / 4) {
            System.Collections.Generic.List<int> r2 = new System.Collections.Generic.List<int>();

            for (int i = 0; i < t; i++)
              r2.Add(k);

            r2.Add(remainder / 2);
            r2.Add(remainder / 2);

            for (int i = 0; i < t; i++)
              r2.Add(k);

            return r2.ToArray();
          } else if (remainder % 2 == 0 && remainder > 2 * k + k * 3 / 4) {
            System.Collections.Generic.List<int> r2 = new System.Collections.Generic.List<int>();

            int c2 = remainder / 2;

            for (int i = 0; i < t; i++)
              r2.Add(k);
            r2.Add(c2 / 2 + c2 % 2);
            r2.Add(c2 / 2);
            r2.Add(c2 / 2);
            r2.Add(c2 / 2 + c2 % 2);

            for (int i = 0; i < t; i++)
              r2.Add(k);
            return r2.ToArray();
          } else
            return r.ToArray();
        }
      }
    }


    /// <summary>
    /// Splits block into three parts that differ by at most one and mirror each other: one extra
    /// unit goes to the middle and two go to the ends. 10 gives [3, 4, 3] and 14 gives [5, 4, 5].
    /// </summary>
    private static int[] divide3(int block) {
      int[] result = new int[3];
      result[0] = block / 3;
      result[1] = block / 3;
      result[2] = block / 3;

      int rIndex = block % 3;
      if (rIndex == 1) {
        result[1]++;
      }

      if (rIndex == 2) {
        result[0]++;
        result[2]++;
      }
      return result;
    }


    /// <summary>
    /// Each of YM1, YM2 and YM3 returns 20 times diameter, rounded up, so 16 gives 320.
    /// </summary>
    public static System.Double YM1(int diameter, int type, int C) {
      return Math.Ceiling(20d * diameter);
    }
    public static System.Double YM2(int diameter, int type, int C) {
      return Math.Ceiling(20d * diameter);
    }
    public static System.Double YM3(int diameter, int type, int C) {
      return Math.Ceiling(20d * diameter);
    }

    /// <summary>
    /// Builds count index values: the first half step by q = havePos.Length / count, and the second
    /// half are also shifted by the leftover r. These are paired into count / 2 Points. For 14
    /// positions and count 6, q and r are both 2, the indices are 0, 2, 4, 8, 10, 12, and the
    /// result is (0, 4), (2, 10), (8, 12).
    /// </summary>
    public static Point[] DivdePoisiton(float[] havePos, int count) {
      Debug.Assert(count % 2 == 0, "count must even numbers(偶数)");
      Debug.Assert(havePos.Length >= count);

      int q = Convert.ToInt32(havePos.Length / count);
      int r = havePos.Length % count;

      int[] goPos = new int[count];

      for (int i = 0; i < goPos.Length; i++) {
        if (i < goPos.Length / 2)
          goPos[i] = i * q;
        else
          goPos[i] = i * q + r;
      }


      Point[] result = new Point[Convert.ToInt32(count / 2)];

      // For count 4 the two Points are the fixed values (0, 2) and (1, 3), not entries of goPos.
      // For count 2 neither branch runs, and the single Point stays at (0, 0).
      if (goPos.Length == 4) {
        result[0].X = 0;
        result[0].Y = 2;

        result[1].X = 1;
        result[1].Y = 3;
      } else if (goPos.Length > 4) {
        result[0].X = 0;
        result[0].Y = goPos[2];

        int ix = 1;
        int iy = 4;
        for (int i = 1; i < result.Length - 1; i++) {
          result[i].X = goPos[ix];
          result[i].Y = goPos[iy];
          ix += 2;
          iy += 2;
        }

        result[result.Length - 1].X = goPos[goPos.Length - 3];
        result[result.Length - 1].Y = goPos[goPos.Length - 1];
      }
      return result;
    }

    /// <summary>
    /// Steps through havePos like DivdePoisiton, but index count / 2 is still unshifted, and the
    /// values are returned rather than the indices. For 14 positions and count 6 it reads indices
    /// 0, 2, 4, 6, 10 and 12. Every index stays below havePos.Length when the asserted Length &gt;=
    /// count holds.
    /// </summary>
    public static float[] DivedePosition(float[] havePos, int count) {
      Debug.Assert(count % 2 == 0, "count must even numbers(偶数)");
      Debug.Assert(havePos.Length >= count);

      int q = Convert.ToInt32(havePos.Length / count);
      int r = havePos.Length % count;

      float[] goPos = new float[count];

      for (int i = 0; i < goPos.Length; i++) {
        if (i <= count / 2)
          goPos[i] = havePos[i * q];
        else
          goPos[i] = havePos[i * q + r];
      }

      return goPos;
    }
  }
}
