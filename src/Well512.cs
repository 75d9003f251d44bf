/*
 * Static WELL512 generator with 16 words of state, seeded once from System.Random using the
 * clock's ticks.
 */
using System;
	public class Well512{
		
		private static UInt32[] state = new UInt32[16];
		private static UInt32 index=0;
		
		
		static Well512(){
			var seed = (int)DateTime.Now.Ticks;
			var random = new System.Random(seed);
			for(int i=0; i<16; i++) {
				state [i] = (UInt32)random.Next();
			}
		}
	
		
		internal static uint Next(int minValue, int maxValue) {
			// Result lies in [minValue, maxValue). If the two are equal, the modulo by zero
			// throws.
			return (UInt32)((Next() % (maxValue - minValue)) + minValue);
		}
		
		
		public static UInt32 Next(UInt32 maxValue) {
			return Next() % maxValue;
		}
		
		
		public static UInt32 Next() {
			UInt32 a, b, c, d;
			a = state [index];
			c = state [(index + 13) & 15];
			b = a ^ c ^ (a<<16) ^ (c<<15);
			c = state [(index + 9) & 15];
			c ^= (c >> 11);
			a = state [index] = b ^ c;
			d = a ^ ((a << 5) & 0xDA442D24U);
			// Steps index back by one modulo 16, so 0 becomes 15.
			index = (index + 15) & 15;
			a = state [index];
			state [index] = a ^ b ^ d ^ (a << 2) ^ (b << 18) ^ (c << 28);
			return state [index];
		}
	}
