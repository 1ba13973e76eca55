/*
 * Precomputes n + 1 integer points of a curve from (x0, y0) to (x1, y1). computeArray builds the x
 * and y coordinates separately from the two end values and a start and end direction flag. x
 * starts with flag 0 and ends with terminalOrientation; y starts with flag 1 and ends with 0. Each
 * coordinate is then a quadratic rise, its mirror from the end, or two joined parabolas, chosen by
 * the sign of the distance times the flags.
 */
namespace com.zallatix.doc
{
    public class AdoptionCurve
    {

        private int[] x;
        private int[] y;
        private int n; // n + 1 divisions.
        private int terminalOrientation;

        public int getN()
        {
            return n;
        }

        public int getX(int i)
        {
            return x[i];
        }

        public int getY(int i)
        {
            return y[i];
        }

        public int getTerminalOrientation()
        {
            return terminalOrientation;
        }

        public AdoptionCurve(int x0, int y0, int x1, int y1, int terminalOrientation, int n)
        {
            this.n = n;
            this.terminalOrientation = terminalOrientation;
            x = computeArray(x0, 0, x1, terminalOrientation, n);
            // y starts with direction 1 and ends with 0, the reverse of x's start.
            y = computeArray(y0, 1, y1, 0, n);
        }

        private int[] computeArray(int x0, int xdot0, int x1, int xdot1, int n)
        {
            int[] result = new int[n + 1];
            // case 1:
            //     x(t) = x0 + (x1 - x0) * t^2, xdot0 = 0, xdot1 = 1
            float mul = (float)(x1 - x0) / (n * n);
            int t;
            if ((x1 - x0) * xdot1 > 0)
            {  // case 1
                for (t = 0; t <= n; t++)
                {
                    result[t] = x0 + (int)(mul * t * t);
                }
                return result;
            }
            // Case 2 fills from the end, so result[n] is x1 and result[0] is x1 - mul·n², which
            // equals x0.
            if ((x1 - x0) * xdot0 > 0)
            {  // case 2
                for (t = 0; t <= n; t++)
                {
                    result[n - t] = x1 - (int)(mul * t * t);
                }
                return result;
            }

            // normally we make something like xdot(t) = (1, 2/3, 0).
            // here we do the reciprical: xdot(t) = 1/(1, 2/3, 0).
            // when integrating, we get this:
            //     x(t) = (5/6)x0 + (1/6)x1 + (1/9)(x1 - x0)t^3, xdot0 = 0, xdot1 = 1
            mul *= 9;
            // k is n / 3 with integer division, so for n = 10 the first parabola covers t = 0..3.
            int k = n / 3;
            float n1 = 0.6667f * n;
            if (xdot0 == 0)
            {    // case 3
                // e.g. x0 = 0, x1 = 90, n = 9 gives mul 10 and x3 = 180: points 0, 10, 40, 90 up
                // to t = 3, rising to 180 at t = 6 and coming back to 91 at t = 9 after
                // truncation.
                int x3 = 2 * x1 - x0;
                for (t = 0; t <= k; t++)
                {
                    result[t] = x0 + (int)(mul * t * t);
                }
                for (t = k + 1; t <= n; t++)
                {
                    result[t] = x3 - (int)(mul * (t - n1) * (t - n1));
                }
                return result;
            } else
            {           // case 4
                // Case 4 mirrors case 3, filling from the end around x3 = 2·x0 - x1.
                int x3 = 2 * x0 - x1;
                for (t = 0; t <= k; t++)
                {
                    result[n - t] = x1 - (int)(mul * t * t);
                }
                for (t = k + 1; t <= n; t++)
                {
                    result[n - t] = x3 + (int)(mul * (t - n1) * (t - n1));
                }
                return result;
            }
        }
    }
}
