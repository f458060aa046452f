namespace Assets.Scripts.Data
{
    /// <summary>
    /// Class to allow kind of atomic modification over an array thorugn a dirty write an a clean read method.
    /// Must call SwapBuffers every time writing is done to update the clean read buffer
    /// </summary>
    public class PrimitiveDoubleBuffer<T>
    {
        private T[] _readBuffer;
        private T[] _writeBuffer;
        
        /// <summary>
        /// Retrieves the data from the clean read data source.
        /// If you want to retrieve the dirty write data, see GetWriteValue
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public T this[int index]
        {
            get
            {
                return _readBuffer[index];
            }
            set
            {
                _writeBuffer[index] = value;
            }
        }

        public PrimitiveDoubleBuffer(int bufferSize)
        {
            _readBuffer = new T[bufferSize];
            _writeBuffer = new T[bufferSize];
        }
        
        /// <summary>
        /// Call this after writing data do the data source to update the clean read array.
        /// </summary>
        public void SwapBuffers()
        {
            // Swaps references without copying, so the new write buffer still holds older data.
            var temp = _readBuffer;
            _readBuffer = _writeBuffer;
            _writeBuffer = temp;
        }

        /// <summary>
        /// Retrieves the write information (dirty data that hasn't been committed through a SwapBuffer yet)
        /// </summary>
        /// <param name="index"></param>
        public T GetWriteValue(int index)
        {
            return _writeBuffer[index];
        }
    }
}
