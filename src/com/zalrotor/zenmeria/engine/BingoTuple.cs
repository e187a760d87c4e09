using com.zalrotor.airong.ds;

namespace com.zalrotor.zenmeria.engine {
    public class BingoTuple : Tuple<int, int> {
        public BingoTuple(int line, int column) : base(line, column) { }
        public BingoTuple(int index) : base(index / 5, index % 5) { }

        public int index => first * 5 + second;

        public int line => first;
        public int column => second;
    }
}
