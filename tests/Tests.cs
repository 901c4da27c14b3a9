/*
 * Tests the configuration section read from testhost.dll.config, including copies with an
 * attribute removed and a saved change, and tests resolution and disposal through
 * AOPWindsorContainer. Aspects.Record is the decoration the templates name. It and Target.Add both
 * append to the static Aspects.Log, so the expected log shows the order of decorations and calls.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using DynamicDecoratorAOP.Configuration;
using DynamicDecoratorAOP.Windsor;
using Xunit;

namespace DynamicDecoratorAOP.Tests
{
    public interface ITarget
    {
        int Add(int a, int b);
        void Fail();
    }

    public class Target : ITarget, IDisposable
    {
        public bool Disposed;
        public int Add(int a, int b)
        {
            Aspects.Log += "call;";
            return a + b;
        }
        public void Fail() => throw new InvalidOperationException();
        public void Dispose() => Disposed = true;
    }

    public static class Aspects
    {
        public static string Log;
        /// <summary>
        /// The parameters match the array the proxy passes: the wrapped object, the called method
        /// and its arguments. string.Concat joins the arguments with no separator, so Add(2, 3)
        /// records "23".
        /// </summary>
        public static void Record(object target, MethodInfo method, object[] args)
        {
            Log += target.GetType().Name + "." + method.Name + string.Concat(args) + ";";
        }
    }

    public class Tests
    {
        private static AspectObjectConfigElement Read(string file)
        {
            var config = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = file }, ConfigurationUserLevel.None);
            return ((DynamicDecoratorSection)config.GetSection("dynamicdecorator")).objectTemplates.Cast<AspectObjectConfigElement>().First();
        }

        private static AspectObjectConfigElement Copy(string removed)
        {
            string file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "app.config");
            // Each call writes to a fresh temporary directory, so removing text from the test
            // host's config yields an independent variant file.
            File.WriteAllText(file, File.ReadAllText("testhost.dll.config").Replace(removed, ""));
            return Read(file);
        }

        [Fact]
        public void ReadsTemplatesAndRefusesOneWithoutName()
        {
            // Template 2 has empty methods and post decoration, so its joined form contains "||"
            // and ends with "|".
            var templates = ((DynamicDecoratorSection)ConfigurationManager.GetSection("dynamicdecorator")).objectTemplates.Cast<AspectObjectConfigElement>()
                .Select(t => string.Join("|", t.Name, t.TargetType, t.Interface, t.Methods, t.PreDecoration, t.PostDecoration));
            Assert.Equal(new[] { $"1|{typeof(Target)}|{typeof(ITarget)}|Add|{typeof(Aspects)}.Record|{typeof(Aspects)}.Record", $"2|{typeof(Target)}|{typeof(IDisposable)}||{typeof(Aspects)}.Record|" }, templates);
            Assert.Throws<ConfigurationErrorsException>(() => Copy("name=\"1\""));
        }

        [Fact]
        public void SavesAChangedTemplate()
        {
            // Removing methods="Add" empties the first template's methods, so the re-read "C,D"
            // can only come from the save.
            var template = Copy("methods=\"Add\"");
            template.Methods = "C,D";
            template.CurrentConfiguration.Save();
            Assert.Equal("C,D", Read(template.CurrentConfiguration.FilePath).Methods);
        }

        [Fact]
        public void ResolvesWithAspects()
        {
            var container = new AOPWindsorContainer(new WindsorContainer().Register(Component.For<Target>()));
            Assert.Equal(5, container.Resolve<Target, ITarget>().Add(2, 3));
            Assert.Throws<InvalidOperationException>(() => container.Resolve<Target, ITarget>().Fail());
            container.Resolve<Target, IDisposable>().Dispose();
            // Add(2, 3) logs template 1's pre decoration, the call and its post decoration. Fail
            // is not listed, so it adds nothing. Dispose goes through template 2, whose empty list
            // covers it and which has only a pre decoration.
            Assert.Equal("Target.Add23;call;Target.Add23;Target.Dispose;", Aspects.Log);
            // No Target is registered here, so resolution is expected to fail with Windsor's
            // exception.
            Assert.Throws<Castle.MicroKernel.ComponentNotFoundException>(() => new AOPWindsorContainer(new WindsorContainer()).Resolve<Target, ITarget>());
        }

        [Fact]
        public void DisposeDisposesWindsorInstances()
        {
            var windsor = new WindsorContainer().Register(Component.For<Target>());
            var target = windsor.Resolve<Target>();
            new AOPWindsorContainer(windsor).Dispose();
            Assert.True(target.Disposed);
        }
    }
}
