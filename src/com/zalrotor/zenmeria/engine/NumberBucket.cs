/*
 * A mutable list of ints with helpers to fill it from a range, swap two positions, shuffle it in
 * place and print a prefix. swapIndexes and Shuffle return the same bucket, so calls can be
 * chained.
 */
using System;
using System.Collections.Generic;
using com.zalrotor.airong.ds;

namespace com.zalrotor.zenmeria.engine
{
	public class NumberBucket
	{
        public NumberBucket swapIndexes(int i1, int i2)
        {
            int aux = numbers[i1];
            numbers[i1] = numbers[i2];
            numbers[i2] = aux;

            return this;
        }

        public override string ToString()
        {
            return "NumberBucket[" + ToString(numbers.Count) + "]";
        }

        public string ToString(int nofnumbers)
        {
            string res = "";

            // Prints only the first nofnumbers entries; a count above the list size makes the list
            // indexer throw.
            for (int i = 0; i < nofnumbers; i++)
                res += numbers[i] + " ";

            return "NumberBucket[" + res + "]";
        }

        public List<int> numbers = new List<int>();


        public NumberBucket(int min, int max)
        {
            // Only a positive minimum fills the list: (3, 5) gives 3 4 5, while a minimum of 0 or
            // below, or a minimum above max, leaves it empty.
            if (min > 0)
            {
                for (int i = min; i <= max; i++)
                {
                    numbers.Add(i);
                }
            }
        }

        public NumberBucket(List<int> numbers)
        {
            // Keeps the caller's list itself rather than a copy, so later changes on either side
            // show in both.
            this.numbers = numbers;
        }

        public NumberBucket()
        {
            
        }

        public int size()
        {
            return numbers.Count;
        }

        public NumberBucket Shuffle()
        {
            numbers.shuffle();

            return this;
        }

		public int this[int index] {
			get { 
				return numbers [index];
			}

			set { 
				numbers [index] = value;
			}
		}
	}
}
