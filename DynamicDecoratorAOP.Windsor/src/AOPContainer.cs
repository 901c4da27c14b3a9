/*
 * Resolves an object through a subclass's container, then wraps it in one DispatchProxy layer for
 * each matching template of the dynamicdecorator section. Each layer calls static decoration
 * methods named in its template before and after forwarding the call. Dispose passes through to
 * the subclass's container.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Reflection;
using DynamicDecoratorAOP.Configuration;

namespace DynamicDecoratorAOP
{
    /// <summary>
    /// Resolves objects through a container with the templates of the dynamicdecorator section
    /// </summary>
    public abstract class AOPContainer : IDisposable
    {
        protected abstract object ObjectResolver<T>();

        protected abstract System.IDisposable ObjectContainer();

        /// <summary>
        /// Wraps T in a proxy of V for each template of both, so that templates stack.
        /// </summary>
        public V Resolve<T, V>()
        {
            object target = ObjectResolver<T>();
            var section = ConfigurationManager.GetSection("dynamicdecorator") as DynamicDecoratorSection;
            // A missing section becomes an empty collection, so the resolved object is returned
            // unwrapped.
            foreach (AspectObjectConfigElement template in section?.objectTemplates ?? new AspectObjectsCollection())
            {
                if (template.TargetType == typeof(T).FullName && template.Interface == typeof(V).FullName)
                {
                    var proxy = (AspectProxy)(object)DispatchProxy.Create<V, AspectProxy>();
                    proxy.target = target;
                    proxy.template = template;
                    // Each match wraps the previous result, so the last matching template is the
                    // outermost layer and its decorations run first.
                    target = proxy;
                }
            }
            return (V)target;
        }

        public void Dispose()
        {
            ObjectContainer().Dispose();
        }
    }

    /// <summary>
    /// Runs a template's decorations around the listed methods
    /// </summary>
    internal class AspectProxy : DispatchProxy
    {
        internal object target;
        internal AspectObjectConfigElement template;

        protected override object Invoke(MethodInfo method, object[] args)
        {
            // An empty methods list decorates every method; otherwise names must match exactly
            // after splitting on commas, with no trimming.
            bool listed = String.IsNullOrEmpty(template.Methods) || template.Methods.Split(',').Contains(method.Name);
            Decorate(listed ? template.PreDecoration : null, method, args);
            // DoNotWrapExceptions lets the target's own exception propagate, and the post
            // decoration is then skipped.
            object result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            Decorate(listed ? template.PostDecoration : null, method, args);
            return result;
        }

        private void Decorate(String decoration, MethodInfo method, object[] args)
        {
            if (!String.IsNullOrEmpty(decoration))
            {
                // Text before the last dot is the full type name and the rest is the static method
                // name. The first loaded assembly defining that type is used, and the method
                // receives this layer's target, which is the inner proxy when layers stack.
                int dot = decoration.LastIndexOf('.');
                AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(decoration.Substring(0, dot))).First(type => type != null)
                    .GetMethod(decoration.Substring(dot + 1)).Invoke(null, BindingFlags.DoNotWrapExceptions, null, new object[] { target, method, args }, null);
            }
        }
    }
}
