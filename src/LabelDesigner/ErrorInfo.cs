/*
 * Holds five settable values: a timestamp, an integer status and three strings for error, message
 * and path. The parameterless constructor leaves each at its default, so the strings stay null
 * until set.
 */
using log4net;
using System;

namespace LabelDesigner {
    class ErrorInfo {
        private DateTime timestamp;
        private int status;
        private string error;
        private string message;
        private string path;

        public ErrorInfo() { }

        public DateTime Timestamp { get => timestamp; set => timestamp = value; }
        public int Status { get => status; set => status = value; }
        public string Error { get => error; set => error = value; }
        public string Message { get => message; set => message = value; }
        public string Path { get => path; set => path = value; }
    }
}
