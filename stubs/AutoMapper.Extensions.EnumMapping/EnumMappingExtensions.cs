// Stand-in for the AutoMapper.Extensions.EnumMapping package (not served): the call 019's
// GrpcProfile makes, ConvertUsingEnumMapping(o => o.MapByValue()), on AutoMapper 14. It maps one
// enum to another by numeric value, in both directions once ReverseMap is called.
using System;
using System.Linq.Expressions;
using AutoMapper.Execution;
using AutoMapper.Features;

namespace AutoMapper.Extensions.EnumMapping
{
    public interface IEnumConfigurationExpression<TSource, TDestination>
    {
        /// <summary>Maps each source value to the destination value with the same number.</summary>
        IEnumConfigurationExpression<TSource, TDestination> MapByValue();
    }

    public static class EnumMappingExtensions
    {
        public static IMappingExpression<TSource, TDestination> ConvertUsingEnumMapping<TSource, TDestination>(
            this IMappingExpression<TSource, TDestination> mappingExpression,
            Action<IEnumConfigurationExpression<TSource, TDestination>> options = null)
            where TSource : struct, Enum
            where TDestination : struct, Enum
        {
            options?.Invoke(new EnumConfigurationExpression<TSource, TDestination>());
            return mappingExpression.SetFeature(new EnumMappingFeature<TSource, TDestination>());
        }

        private class EnumConfigurationExpression<TSource, TDestination> : IEnumConfigurationExpression<TSource, TDestination>
        {
            public IEnumConfigurationExpression<TSource, TDestination> MapByValue()
            {
                return this;
            }
        }

        /// <summary>
        /// Gives the type map a converter by value; its reverse does the same for the reverse map.
        /// </summary>
        private class EnumMappingFeature<TSource, TDestination> : IMappingFeature
            where TSource : struct, Enum
            where TDestination : struct, Enum
        {
            public void Configure(TypeMap typeMap)
            {
                Expression<Func<TSource, TDestination, ResolutionContext, TDestination>> convert =
                    (source, _, _) => ByValue(source);
                typeMap.TypeConverter = new LambdaTypeConverter(convert);
            }

            public IMappingFeature Reverse()
            {
                return new EnumMappingFeature<TDestination, TSource>();
            }

            private static TDestination ByValue(TSource source)
            {
                return (TDestination)Enum.ToObject(typeof(TDestination), Convert.ToInt64(source));
            }
        }
    }
}
