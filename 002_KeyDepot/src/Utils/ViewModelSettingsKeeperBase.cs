using System;
using System.Diagnostics;
using System.Reflection;
using AbSettings;

namespace KeyDepot.Utils {
    public class ViewModelSettingsKeeperBase : ViewModelBase {
        public void InvokeSkPropertyChanged(string value) {
            try {
                string         propertyName = GetPropertyName();
                PropertyInfo propertyInfo = GetType().GetProperty(propertyName);

                if(propertyInfo.PropertyType == typeof(string)) {
                    G.Sk.SetEntry(propertyName, value);
                }

                G.log((string)propertyInfo.GetValue(this, null));

                InvokePropertyChanged(propertyName);
            }
            catch(Exception ex) {
                C.ReportBug(ex);
            }
        }

        public void InvokeSkPropertyChanged(bool value) {
            try {
                string         propertyName = GetPropertyName();
                PropertyInfo propertyInfo = GetType().GetProperty(propertyName);

                if(propertyInfo.PropertyType == typeof(bool)) {
                    G.Sk.SetEntry(propertyName, value);
                }

                InvokePropertyChanged(propertyName);
            }
            catch(Exception ex) {
                C.ReportBug(ex);
            }
        }

        public void InvokeSkPropertyChanged(int value) {
            try {
                string         propertyName = GetPropertyName();
                PropertyInfo propertyInfo = GetType().GetProperty(propertyName);

                if(propertyInfo.PropertyType == typeof(int)) {
                    G.Sk.SetEntry(propertyName, value);
                }

                InvokePropertyChanged(propertyName);
            }
            catch(Exception ex) {
                C.ReportBug(ex);
            }
        }

        public string GetPropertyName() {
            StackFrame    stackFrame   = new StackFrame(2);
            MethodBase methodBase   = stackFrame.GetMethod();
            string        methodName   = methodBase.Name.Remove(0, 4);
            return        methodName;
        }

        public object GetSkValue() {
            return G.Sk.GetValue(GetPropertyName(), string.Empty);
        }

        public string GetSkValue(string defaultValue) {
            return G.Sk.GetValue(GetPropertyName(), defaultValue);
        }

        public bool GetSkValue(bool defaultValue) {
            return G.Sk.GetValue(GetPropertyName(), defaultValue);
        }

        public int GetSkValue(int defaultValue) {
            return G.Sk.GetValue(GetPropertyName(), defaultValue);
        }
    }
}
