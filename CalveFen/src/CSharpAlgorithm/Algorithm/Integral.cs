/*
 * Numerical integration of a single-variable function that a subclass supplies by overriding Func;
 * every method reads the integrand only through Func and keeps no state between calls. The
 * interval methods refine a trapezoid sum by halving the step and doubling the midpoint count each
 * pass. They differ in how they speed that up: a plain trapezoid sum, a Simpson combination, a
 * Romberg table or a continued-fraction extrapolation. GetValueATrapezia instead splits the
 * interval recursively through ppp, and GetValueLegdGauss applies a five-point Gauss rule on ever
 * more equal parts. The two parameterless methods sum fixed node/weight tables, and GetValuePart
 * works only from caller-supplied end values, never calling Func.
 */
using System;
//接口函数包括：
//GetValueTrapezia 变步长梯形法
//GetValueSimpson 变步长抛物线法
//GetValueRomberg 龙贝格法
//GetValuePq 龙贝格-Pqueue
//GetValuePart 分部积分法
//GetValueATrapezia 自适应梯形法
//GetValueHermiteGauss 高斯型积分_埃尔米特积分
//GetValueLegdGauss 高斯型积分_辽贡德加积分
//GetValueLgreGauss 高斯-拉盖尔积分

namespace CSharpAlgorithm.Algorithm
{
    /*
        * 数值积分算法类：(1) 变步长梯形法
        *                 (2) 变步长抛物线法
        *                 (3) 龙贝格法
        *                 (4) 龙贝格-Pqueue
        *                 (5) 分部积分法
        *                 (6) 自适应梯形法
        *                 (7) 高斯型积分_埃尔米特积分
        *                 (8) 高斯型积分_辽贡德加积分
        *                 (9) 高斯-拉盖尔积分
        *  
        */
    public abstract class Integral
    {

        /*
          * 将被积函数定义为下述虚函数
          * 使用时可以从此类继承抽象类,并定义自己的函数表达式
          */
        public abstract double Func(double x);

        /// <summary>
        /// 变步长梯形法，用于求解定积分
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="eps"></param>
        /// <returns></returns>
        public double GetValueTrapezia(double a, double b, double eps)
        {
            int n, i;
            double f1, f2, x, h, t1, t2 = 0, d, value;
            double returnValue = 0;

            f1 = this.Func(a);
            f2 = this.Func(b);

            n = 1;
            //计算数值积分
            h = b - a;
            t1 = h * (f1 + f2) / 2;
            // d starts above eps so the loop runs at least once.
            d = eps + 1;

            // Each pass adds the n midpoints of the current subintervals, so the new sum reuses
            // all earlier evaluations: T(2n) = (T(n) + h·Σmidpoints)/2. For Func = x² on [0,1]: t1
            // = 0.5, the first pass gives (0.5 + 0.25)/2 = 0.375, and the next gives (0.375 +
            // 0.5·0.625)/2 = 0.34375. The loop ends when two successive sums differ by less than
            // eps and has no pass limit.
            while (d >= eps)
            {
                value = 0;
                for (i = 0; i <= n - 1; i++)
                {
                    x = a + (i + 0.5) * h;
                    value = value + this.Func(x);
                }
                t2 = (t1 + h * value) / 2.0;
                d = Math.Abs(t1 - t2);
                t1 = t2;
                n = n + n;
                h = h / 2.0;
            }
            returnValue = t2;
            return returnValue;
        }
        /// <summary>
        /// 变步长抛物线法
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="eps"></param>
        /// <returns></returns>
        public double GetValueSimpson(double a, double b, double eps)
        {
            int n, l;
            double f1, f2, h, s, s1, s2, d, x, y;
            double returnValue = 0;

            n = 1;
            h = b - a;

            f1 = this.Func(a);
            f2 = this.Func(b);

            // s is the trapezoid sum for the current step and s1 the last Simpson value; s1 starts
            // equal to the trapezoid sum, so the first difference is measured against it.
            s = h * (f1 + f2) / 2;
            s1 = s;
            d = eps + 1;
            //计算数值积分
            while (d >= eps)
            {
                y = 0;
                for (l = 0; l <= n - 1; l++)
                {
                    x = a + (l + 0.5) * h;
                    y = y + this.Func(x);
                }
                s2 = (s + h * y) / 2;
                // Simpson value from two trapezoid sums, (4·T(2n) − T(n))/3. For x² on [0,1] this
                // is (4·0.375 − 0.5)/3 = 1/3, and the next pass returns 1/3 again, so d = 0 ends
                // the loop after two passes.
                returnValue = (4 * s2 - s) / 3;
                d = Math.Abs(returnValue - s1);
                s = s2;
                s1 = returnValue;
                n = n + n;
                h = h / 2;
            }
            return returnValue;
        }
        /// <summary>
        ///  自适应梯形法
        ///  NOTE:核心算法用递归过深,使堆栈溢出
        ///  所以还是选择递归深度不深的Romberg算法
        ///  see:GetValueRomberg
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="d"></param>
        /// <param name="eps"></param>
        /// <returns></returns>
        public double GetValueATrapezia(double a, double b, double d, double eps)
        {
            double h, f0, f1, t0, returnValue;
            // array[0] is the running total that ppp adds accepted pieces into; because it is an
            // array, every recursive call adds into the same slot.
            double[] array = new double[2];

            h = b - a;
            array[0] = 0d;
            f0 = Func(a);
            f1 = Func(b);
            // t0 is the one-panel trapezoid for the whole interval, handed to ppp as the estimate
            // to test.
            t0 = h * (f0 + f1) / 2;
            ppp(a, b, h, f0, f1, t0, eps, d, array);
            returnValue = array[0];
            return returnValue;
        }
        /// <summary>
        /// Return value for GetValueATrapezia 
        /// </summary>
        /// <param name="x0"></param>
        /// <param name="x1"></param>
        /// <param name="h"></param>
        /// <param name="f0"></param>
        /// <param name="f1"></param>
        /// <param name="t0"></param>
        /// <param name="eps"></param>
        /// <param name="d"></param>
        /// <param name="t"></param>
        private void ppp(double x0, double x1, double h, double f0, double f1, double t0, double eps, double d, double[] t)
        {
            double x2, f2, t01, t12, d1;
            // ppp receives the interval [x0,x1] of width h, its end values f0 and f1 and its
            // trapezoid t0, evaluates only the midpoint, and compares t0 with the two half-panel
            // trapezoids t01 + t12.
            x2 = x0 + h / 2;
            f2 = Func(x2);
            t01 = h * (f0 + f2) / 4;
            t12 = h * (f2 + f1) / 4;
            d1 = Math.Abs(t0 - (t01 + t12));
            // A piece is accepted when the two estimates differ by less than eps or when its
            // half-width is below the minimum width d, and the finer sum is added. Otherwise both
            // halves recurse, left first, each with eps divided by 1.4 and reusing f0, f1, f2 and
            // the half trapezoids, so no point is evaluated twice; the depth is bounded only by d.
            if (d1 < eps || (h / 2) < d)
            {
                t[0] = t[0] + (t01 + t12);
            }
            else
            {
                double h2 = h / 2;
                double eps2 = eps / 1.4;
                ppp(x0, x2, h2, f0, f2, t01, eps2, d, t);
                ppp(x2, x1, h2, f2, f1, t12, eps2, d, t);
            }
        }


        /// <summary>
        /// 龙贝格法
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="eps"></param>
        /// <returns></returns>
        public double GetValueRomberg(double a, double b, double eps)
        {
            int n, m, l, k;
            double h, t, d, p, x, P1;
            double returnValue = 0;
            double[] SD;
            // SD holds the newest row of the Romberg table, lowest order first; SD[0] is always
            // the latest plain trapezoid sum, which the next pass refines. The n <= 9 cap keeps
            // the row within its ten slots.
            SD = new double[10];

            //计算数值积分
            h = b - a;
            SD[0] = h * (this.Func(a) + this.Func(b)) / 2;
            n = 1;
            m = 1;
            t = eps + 1;

            while ((t >= eps) && (n <= 9))
            {
                d = 0;
                for (l = 0; l <= m - 1; l++)
                {
                    x = a + (l + 0.5) * h;
                    d = d + this.Func(x);
                }
                // The new trapezoid sum comes from the previous one in SD[0] plus the m midpoints
                // at spacing h.
                d = (SD[0] + h * d) / 2;
                p = 1;
                // Extrapolates up the row with factor p = 4^k: each step combines the new value d
                // with the old entry of the same order, then stores d in that slot. For x² on
                // [0,1]: SD[0] = 0.5 and d = 0.375, so k = 1 gives (4·0.375 − 0.5)/3 = 1/3, and
                // SD[0] becomes 0.375.
                for (k = 1; k <= n; k++)
                {
                    p = 4 * p;
                    returnValue = (p * d - SD[k - 1]) / (p - 1);
                    SD[k - 1] = d;
                    d = returnValue;
                }
                // Compares the newest top value with the one an order below it in the same row,
                // just stored in SD[n-1]; in the example t = |1/3 − 0.375| ≈ 0.0417. The top value
                // is then appended at SD[n-1] after n grows.
                t = Math.Abs(returnValue - SD[n - 1]);
                n = n + 1;
                SD[n - 1] = returnValue;
                m = m + m;
                h = h / 2;
            }
            return returnValue;
        }
        /// <summary>
        /// 龙贝格-Pqueue 实现基于Pqueue算法
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="eps"></param>
        /// <returns></returns>
        public double GetValuePq(double a, double b, double eps)
        {
            /*
                用于求解积分值
                对<<离散数学>>p181页的
                <<积分中Romberg方法的加速算法>>的应用
                求取积分
            */
            int n, m, flag, k;
            double h, d, d1, x, y, rd;
            double returnValue = 0;
            // xx holds the step size of each pass and rr the continued-fraction coefficients built
            // from the trapezoid sums; n <= 9 keeps both within ten slots. d is the latest
            // trapezoid sum and d1 the previous extrapolated result.
            double[] xx = new double[10];
            double[] rr = new double[10];

            n = 1;
            m = 1;
            h = b - a;

            xx[0] = h;//H 定义为数组X中的元素
            d = h * (Func(a) + Func(b)) / 2;
            d1 = d;//d1 赋给数组R
            rr[0] = d1;

            y = eps + 1;

            //计算积分
            while ((y >= eps) && (n <= 9))
            {
                rd = 0;
                for (k = 0; k <= (m - 1); k++)
                {
                    x = a + (k + 0.5) * h;
                    rd = rd + Func(x);
                }
                // d becomes the trapezoid sum at the halved step, which xx[n-1] records.
                d = (d + h * rd) / 2;
                n = n + 1;

                xx[n - 1] = xx[n - 2] / 2;
                returnValue = d;
                flag = 0;
                // Builds the next coefficient by inverse differences of d against rr[0..n-2], each
                // step being (xx[n-1] − xx[k-2]) / (value − rr[k-2]). When a difference is too
                // small to change 1 when added to it, the chain stops and rr[n-1] is set to 1E+35,
                // so its term xx/rr in the fold below is negligible.
                k = 2;
                while ((flag == 0) && (k <= n))
                {
                    y = returnValue - rr[k - 2];
                    if ((Math.Abs(y) + 1) == 1)
                        flag = 1;
                    else
                        returnValue = (xx[n - 1] - xx[k - 2]) / y;
                    k = k + 1;
                }
                rr[n - 1] = returnValue;
                if (flag != 0)
                    rr[n - 1] = 1E+35;
                returnValue = rr[n - 1];
                // Folds the fraction from rr[n-1] down to rr[0] with value = rr[k-2] −
                // xx[k-2]/value, which evaluates it at step size zero. For x² on [0,1]: rr[0] =
                // 0.5, xx = {1, 0.5} and d = 0.375 give rr[1] = (0.5 − 1)/(−0.125) = 4, so the
                // result is 0.5 − 1/4 = 0.25.
                k = n;
                while (k >= 2)
                {
                    returnValue = rr[k - 2] - xx[k - 2] / returnValue;
                    k = k - 1;
                }
                // y is reused: the convergence test compares consecutive extrapolated results, not
                // trapezoid sums.
                y = Math.Abs(returnValue - d1);
                d1 = returnValue;
                d = d;
                h = h / 2;
                m = m + m;
            }
            return returnValue;
        }
        /// <summary>
        /// 分部积分法
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="m"></param>
        /// <param name="n"></param>
        /// <param name="fa"></param>
        /// <param name="fb"></param>
        /// <param name="s"></param>
        /// <returns></returns>
        public double GetValuePart(double a, double b, int m, int n, double[] fa, double[] fb, double[] s)
        {
            // Returns the integral of f(x)·cos(mx) over [a,b] and also stores it in s[0]; the
            // integral of f(x)·sin(mx) goes to s[1]. s needs at least two slots and is
            // overwritten. The series is repeated integration by parts, and it matches those
            // integrals when fa[k] and fb[k] are the k-th derivatives of f at a and b for k =
            // 0..n-1.
            int k, b1;
            double r;
            double sa, sb, ca, cb;
            double[] t1 = new double[4];
            double[] t2 = new double[4];
            double[] c1 = new double[4];
            double[] c2 = new double[4];

            sa = Math.Sin(m * a);//sina
            sb = Math.Sin(m * b);//sinb
            ca = Math.Cos(m * a);//cosa
            cb = Math.Cos(m * b);//cosb

            // t1 and t2 give the cosine-integral factor of term k at a and b, cycling sin, cos,
            // −sin, −cos; c1 and c2 give the factors cos, −sin, −cos, sin used for the sine
            // integral.
            t1[0] = sa;
            t1[1] = ca;
            t1[2] = -sa;
            t1[3] = -ca;

            t2[0] = sb;
            t2[1] = cb;
            t2[2] = -sb;
            t2[3] = -cb;

            c1[0] = ca;
            c1[1] = -sa;
            c1[2] = -ca;
            c1[3] = sa;

            c2[0] = cb;
            c2[1] = -sb;
            c2[2] = -cb;
            c2[3] = sb;

            s[0] = 0;
            s[1] = 0;
            r = 1;
            // b1 is k modulo 4, which picks the entry of the cycle, and r becomes m^(k+1), the
            // divisor of term k. For n = 1 the result is (f(b)·sin(mb) − f(a)·sin(ma))/m.
            for (k = 0; k <= (n - 1); k++)//end_1
            {
                b1 = k;
                while (b1 >= 4)
                    b1 -= 4;
                r = r * m;

                s[0] = s[0] + (fb[k] * t2[b1] - fa[k] * t1[b1]) / (1.0 * r);
                s[1] = s[1] + (fb[k] * c2[b1] - fa[k] * c1[b1]) / (1.0 * r);

            }
            // The sum over the c factors equals minus the sine integral, hence the sign flip.
            s[1] = -s[1];

            return s[0];
        }

        /// <summary>
        /// 自适应辽贡德加法_高斯型积分
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="eps"></param>
        /// <returns></returns>
        public double GetValueLegdGauss(double a, double b, double eps)
        {
            int n, k, j;
            double h, d, h1, s, s1, y, zh, x;
            double returnValue = 0;
            double[,] numValue = { 
                                 {-0.9061798459,-0.5384693101,0,0.5384693101,0.9061798459},
                                 {0.2369268851,0.4786286705,0.5688888889,0.4786286705,0.2369268851}
                             };//特定点数，以及相应的系数

            // Composite five-point Gauss rule: row 0 of numValue holds the nodes on [−1,1] and row
            // 1 their weights. Each pass splits [a,b] into n equal parts of width zh, and n grows
            // by one per pass.
            n = 1;
            zh = b - a;
            h = Math.Abs(0.001 * zh);
            s1 = 1E+35;
            s = eps + 1;

            // Stops on a relative change below eps, or once the part width falls to 0.001·|b−a|,
            // which is about 1000 parts. s1 starts at 1E+35, so the first pass cannot end the loop
            // for a usual eps. When a == b, zh and h are both zero, the loop never runs and 0 is
            // returned.
            while ((s >= eps) && (Math.Abs(zh) > h))
            {
                returnValue = 0;
                for (k = 1; k <= (n); k++)
                {
                    y = a + (k - 1) * zh;
                    d = a + k * zh;
                    h1 = 0;
                    for (j = 0; j <= 4; j++)
                    {
                        // Maps node t from [−1,1] onto the part [y,d] as ((d−y)·t + d + y)/2; the
                        // weighted sum is scaled by zh/2 once all parts are added.
                        x = ((d - y) * numValue[0, j] + (d + y)) / 2.0;
                        h1 = h1 + Func(x) * numValue[1, j];
                    }
                    returnValue = returnValue + h1;
                }
                returnValue = returnValue * zh / 2;
                // Relative change |new − old|/(1 + |new|); the 1 keeps it finite when the result
                // is near zero.
                s = Math.Abs(returnValue - s1) / (1 + Math.Abs(returnValue));
                s1 = returnValue;
                n = n + 1;
                zh = (b - a) / n;
            }
            return returnValue;
        }
        /// <summary>
        /// 高斯_辽盖尔积分
        /// </summary>
        /// <returns></returns>
        public double GetValueLgreGauss()
        {
            int k;
            double x, s;
            double[] t;
            double[] wgt;

            t = new double[5] { 0.2635599,
                               1.4134029,
                               3.596426,
                               7.0858099,
                              12.6408};
            wgt = new double[5]{ 0.6790941054,
                             1.638487956,
                             2.769426772,
                             4.315944,
                             7.10489623};
            // Weighted sum Σ wgt[k]·Func(t[k]) over the five fixed pairs; there is no interval or
            // tolerance argument, so the result depends only on Func at these nodes.
            s = 0;
            for (k = 0; k <= 4; k++)
            {
                x = t[k];
                s = s + wgt[k] * Func(x);
            }
            return s;
        }
        /// <summary>
        /// 高斯-埃尔米特积分
        /// </summary>
        /// <returns></returns>
        public double GetValueHermiteGauss()
        {
            int k;
            double x, s;
            double[] t;//特征点值
            double[] wgt;//相应系数

            t = new double[5] {
                             -2.020182,
                             -0.9585719,
                             0.0,
                             0.9585719,
                             2.020182
                             };
            wgt = new double[5]{
                                1.181469599,
                             0.9865791417,
                             0.9453089237,
                             0.9865791417,
                             1.181469599
                             };
            // Same five-term weighted sum as GetValueLgreGauss with this method's nodes, which are
            // symmetric about zero and carry matching weights.
            s = 0;
            for (k = 0; k <= 4; k++)
            {
                x = t[k];
                s = s + wgt[k] * Func(x);
            }
            return s;
        }

    }
}
